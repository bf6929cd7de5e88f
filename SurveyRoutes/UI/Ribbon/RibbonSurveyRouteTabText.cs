/*
 * Supplies the ribbon tab's localized strings, keyed by fixed Guids. TextIds announces the seven
 * ids it can answer for, and Text maps an id and a language id to an English or Russian string.
 */
using ERP.MineSoftShell.Common;
using System;
using System.Collections.Generic;

namespace SurveyRoutes.UI.Ribbon
{
    class RibbonSurveyRouteTabText : IUITextModule
    {
        public static readonly Guid TitleId                       = new Guid("6fafff0c-b2da-4763-be0b-18695055908b");
        public static readonly Guid ActionsId                     = new Guid("5a2a5974-d03c-4185-afb6-91c451963621");
        public static readonly Guid CreateCopyId                  = new Guid("c50ee51e-8824-4744-9152-c6d8fc61e5c0");
        public static readonly Guid CreateCopyTooltipId           = new Guid("feb36c98-b27f-4894-a332-7a3c38dbabd4");
        public static readonly Guid SelectRouteId                 = new Guid("9100c83e-af01-4f05-91d1-b022c671e2bc");
        public static readonly Guid SelectRouteTooltipId          = new Guid("0fb8b833-9368-420f-89e9-57565ece4f55");
        public static readonly Guid RemoveRouteId                 = new Guid("a23f4d98-9422-415a-a03e-3065bd1447fc");

        /// <summary>
        /// Yields the same seven ids that Text recognizes; an id added to Text also needs adding
        /// here to be announced.
        /// </summary>
        public IEnumerable<Guid> TextIds
        {
            get
            {
                yield return TitleId;
                yield return ActionsId;
                yield return CreateCopyId;
                yield return CreateCopyTooltipId;
                yield return SelectRouteId;
                yield return SelectRouteTooltipId;
                yield return RemoveRouteId;
            }
        }
        /// <summary>
        /// Only the exact English language id selects English; any other languageId, including an
        /// unknown one, gets the Russian text. For example, passing CreateCopyId with any
        /// non-English id returns "Создать копию".
        /// </summary>
        public string Text(Guid textId, Guid languageId)
        {
            bool english = languageId == EnglishUILanguage.IdValue;
            if (textId == TitleId)                            return !english
                ? "Маршрут обследования"
                : "Survey route";
            if (textId == ActionsId)                          return !english
                ? "Операции"
                : "Actions";
            if (textId == CreateCopyId)                       return !english
                ? "Создать копию"
                : "Create copy";
            // The English and Russian tooltips are worded independently and are not line-by-line
            // translations; editing one does not update the other.
            if (textId == CreateCopyTooltipId)                return !english
                ? "Копии маршрутов обследования помогают упростить процедуру прикрепления документов к маршрутам обследования, которые обозначаются на плане в виде нескольких графических значков в разных местах, т.к. все такие копии будут иметь общие прикрепленные документы."
                : "Creates a copy of the selected survey routes. A copy of a survey route has the same properties as the original one. Moreover, the copy has the same attached document, which is convenient when a survey route should be represented as many symbols on the schema but share one document.";
            if (textId == SelectRouteId)                      return !english
                ? "Задать маршрут обследования"
                : "Select survey route";
            if (textId == SelectRouteTooltipId)               return !english
                ? "Указать, к каким выработкам относится выделенный маршрут обследования. В результате при включении режима задействования и щелчке по маршруту обследования все привязанные выработки будут подсвечиваться."
                : "Select airways that are part of the survey routes location. When applying the plan such airways are highlighted after selecting a survey route.";
            if (textId == RemoveRouteId)
                return !english
                    ? "Удалить маршрут обследования"
                    : "Remove route";
            // An id not listed above yields an empty string rather than an exception.
            return "";
        }
    }
}
