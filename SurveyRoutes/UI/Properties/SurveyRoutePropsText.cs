/*
 * Supplies Russian and English labels for the survey-route properties section, each keyed by a
 * fixed GUID. TextIds lists the ten ids this module answers for. Text compares the requested id
 * against each of them in turn. It returns English only when the language id equals
 * EnglishUILanguage.IdValue and Russian for any other language, and gives an empty string for an
 * id it does not know.
 */
using System;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;

// ReSharper disable once CheckNamespace
namespace SurveyRoutes.UI.Properties
{
    internal class SurveyRoutePropsText : IUITextModule
    {
        /// <summary>
        /// Yields lazily in the same order as the fields below; a new label needs its id both here
        /// and in Text.
        /// </summary>
        public IEnumerable<Guid> TextIds
        {
            get
            {
                yield return NumberId;
                yield return NameId;
                yield return BorderMultiplicityId;
                yield return SingleId;
                yield return DualId;
                yield return BackgroundId;
                yield return BorderColorId;
                yield return DiameterId;
                yield return FontId;
                yield return GoToOriginalObjectId;
            }
        }

        public string Text(Guid textId, Guid languageId)
        {
            // Any language other than English receives the Russian text.
            var isEnglish = languageId == EnglishUILanguage.IdValue;

            if (textId == NumberId)
                return !isEnglish ? "Номер:" : "Number:";

            if (textId == NameId)
                return !isEnglish ? "Название:" : "Name:";
            
            if (textId == BorderMultiplicityId)
                return !isEnglish ? "Кратность границы:" : "Border multiplicity:";
            
            if (textId == SingleId)
                return !isEnglish ? "Одинарная" : "Single";
            
            if (textId == DualId)
                return !isEnglish ? "Двойная" : "Dual";
            
            if (textId == BackgroundId)
                return !isEnglish ? "Фон:" : "Background:";
            
            if (textId == BorderColorId)
                return !isEnglish ? "Цвет границы:" : "Border color:";
            
            if (textId == DiameterId)
                return !isEnglish ? "Диаметр:" : "Diameter:";
            
            if (textId == FontId)
                return !isEnglish ? "Шрифт:" : "Font:";

            if (textId == GoToOriginalObjectId)
                return !isEnglish ? "Перейти к главному объекту" : "Show original object";

            // Fallback for ids not listed above, so callers get an empty label instead of an
            // exception.
            return "";
        }

        /// <summary>
        /// Each id must be the same value that TextIds yields and that Text tests, or the label
        /// lookup fails and returns an empty string.
        /// </summary>
        public static readonly Guid NumberId = new Guid("19d29e08-1671-4215-aea7-54903b9d662c");

        public static readonly Guid NameId = new Guid("6e5a5551-98d4-4893-b0ab-785818c86101");
        
        public static readonly Guid BorderMultiplicityId = new Guid("05c217f6-2349-40d0-b288-3437aa5513cc");
        
        public static readonly Guid SingleId = new Guid("4a6f1360-306e-4dc8-88c5-a135d020c245");
        
        public static readonly Guid DualId = new Guid("a915377f-2191-46ee-90fc-067e729d5c73");
        
        public static readonly Guid BackgroundId = new Guid("bf135c9a-ab88-4ce7-8c58-abbc11392963");
        
        public static readonly Guid BorderColorId = new Guid("f5bb0423-d9c4-4657-bbd1-bf5a93e7a4ff");
        
        public static readonly Guid DiameterId = new Guid("c5f1d3b2-9224-49df-8dec-201367c13822");
        
        public static readonly Guid FontId = new Guid("1f31de1f-f92e-491b-a2fd-81a57c786e38");
        
        public static readonly Guid GoToOriginalObjectId = new Guid("9a602211-e9ff-41cd-9897-3948d5ec91e1");
    }
}
