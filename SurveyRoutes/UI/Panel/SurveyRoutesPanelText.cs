/*
 * Supplies English and Russian captions for the survey routes panel. TextIds lists every id this
 * module serves, and Text maps an id and a language id to its caption. Any language other than
 * English gets the Russian text, and an unknown text id gives an empty string. The public GUID
 * fields are the keys other code uses to look up captions, so each must keep its value and appear
 * both in TextIds and in a branch of Text.
 */
namespace SurveyRoutes.UI.Panel
{
    using ERP.MineSoftShell.Common;
    using System;
    using System.Collections.Generic;


    internal class SurveyRoutesPanelText : IUITextModule
    {
        /// <summary>
        /// Ids for the captions of the route commands: refresh, delete, attach, select attached,
        /// detach, edit and show.
        /// </summary>
        public static readonly Guid RefreshId = new Guid("60bfaf0c-eba6-4e78-9d35-15c916e9fb87");
        public static readonly Guid DeleteRouteId = new Guid("90e43df2-ae99-412b-930b-f24ae9fc3184");
        public static readonly Guid AttachSelectedRibsId = new Guid("3eb15182-6b96-4b5b-a729-48516f1ac4a2");
        public static readonly Guid SelectTargetRibsId = new Guid("954e43bb-cc9b-4aa3-b388-68e76ef0c650");
        public static readonly Guid DetachRibsId = new Guid("abbec27a-3250-49c4-9402-1840ecfc2561");
        public static readonly Guid EditRouteId = new Guid("6260c4d4-d948-4ff5-9869-596623d4230e");
        public static readonly Guid ShowRouteId = new Guid("4282540d-2da2-4339-9bd0-bd048e1f6942");

        /// <summary>
        /// Ids for the display settings, the route name column and the report download.
        /// </summary>
        public static readonly Guid DisplaySettingsId = new Guid("f0151568-8c26-4896-9441-7eec6b36e0e2");
        public static readonly Guid RouteNameId = new Guid("21b495da-eb93-4d80-b611-7c736031cc7d");
        public static readonly Guid DownloadId = new Guid("f05c5e6a-7df7-4480-9977-65d8ccaf1f59");

        /// <summary>
        /// Ids for the settings section and for the interpolation option with its tooltip.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("9425f9e5-d195-4787-986f-4709b4a4327f");
        public static readonly Guid InterpolationId = new Guid("197c1a08-0e97-4c0d-9271-a3f15589315f");
        public static readonly Guid InterpolationTooltipId = new Guid("5d473a8c-8fce-49ea-bff0-9dc250e96442");

        /// <summary>
        /// Yields all thirteen ids lazily in a fixed order. The order differs from the declaration
        /// order: ShowRouteId comes after RouteNameId.
        /// </summary>
        public IEnumerable<Guid> TextIds
        {
            get
            {
                yield return RefreshId;
                yield return DeleteRouteId;
                yield return AttachSelectedRibsId;
                yield return SelectTargetRibsId;
                yield return DetachRibsId;
                yield return EditRouteId;
                yield return DisplaySettingsId;
                yield return RouteNameId;
                yield return ShowRouteId;
                yield return DownloadId;
                yield return SettingsId;
                yield return InterpolationId;
                yield return InterpolationTooltipId;
            }
        }

        public string Text(Guid textId, Guid languageId)
        {
            // Only an exact match with the English language id selects English; every other
            // language id falls through to the Russian text.
            var languageIsEnglish = languageId == EnglishUILanguage.IdValue;

            // Ids are checked one at a time in sequence, so adding a caption needs both a branch
            // here and a yield in TextIds.
            if (textId == RefreshId)
            {
                return languageIsEnglish ? "Refresh" : "Обновить";
            }

            if (textId == DeleteRouteId)
            {
                return languageIsEnglish ? "Delete route" : "Удалить маршрут";
            }

            if (textId == AttachSelectedRibsId)
            {
                return languageIsEnglish ? "Attach selected airways" : "Привязать выделенные выработки";
            }

            if (textId == SelectTargetRibsId)
            {
                return languageIsEnglish ? "Select attached airways" : "Выделить привязанные выработки";
            }

            if (textId == DetachRibsId)
            {
                return languageIsEnglish ? "Detach selected airways" : "Отсоединить выделенные выработки";
            }

            if (textId == EditRouteId)
            {
                return languageIsEnglish ? "Edit Properties" : "Редактировать свойства";
            }
            
            if (textId == DisplaySettingsId)
            {
                return languageIsEnglish ? "Display" : "Вид";
            }

            if (textId == RouteNameId)
            {
                return languageIsEnglish ? "Route name" : "Название маршрута";
            }

            if (textId == ShowRouteId)
            {
                return languageIsEnglish ? "Show route" : "Показать маршрут";
            }

            if (textId == DownloadId)
            {
                return languageIsEnglish ? "Download" : "Скачать";
            }

            if (textId == SettingsId)
            {
                return languageIsEnglish ? "Settings" : "Настройки";
            }

            if (textId == InterpolationId)
            {
                return languageIsEnglish ? "Interpolation" : "Интерполяция";
            }

            if (textId == InterpolationTooltipId)
            {
                // The tooltip states that the option makes travel speed along mine workings vary
                // linearly with the angle of inclination.
                return languageIsEnglish ? "Use linear interpolation of the speeds of movement along the mine workings depending on the angle of inclination" : "Использовать линейную интерполяцию скоростей передвижения по горным выработкам в зависимости от угла наклона";
            }

            // An unknown id gives an empty caption instead of throwing.
            return "";
        }
    }
}
