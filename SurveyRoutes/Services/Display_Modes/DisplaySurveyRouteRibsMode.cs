/*
 * An abstract base for survey route display modes in the airway category; it fixes CategoryName in
 * English or Russian and leaves the identity and texts to subclasses.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Display_Modes
{
    public abstract class DisplaySurveyRouteRibsMode : ISurveyRouteDisplayMode
    {
        public abstract Guid Id { get; }
        public abstract Guid ExclusiveTokenId { get; }
        public abstract string DisplayName { get; }
        public abstract string Description { get; }
        public string CategoryName => IoC.LanguageIsEnglish ? "Airways" : "Выработки";
    }
}
