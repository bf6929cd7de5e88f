/*
 * Implements the contextual ribbon tab for a selected survey route or copy. The tab uses
 * RibbonSurveyRouteTabVM as its data context and offers itself only when the scene's edit display
 * mode is on and the selected object is such a node.
 */
using ERP.MineSoftShell.Common;
using Fluent;
using SurveyRoutes.Shell_Commands;
using SurveyRoutes.Object_Properties;
using System;

namespace SurveyRoutes.UI.Ribbon
{
    partial class RibbonSurveyRouteTab : RibbonTabItem, IContextualRibbonTab
    {
        public static readonly Guid IdValue = new Guid("55d34f50-af5a-4605-9466-bce0f6d53cb8");
        /// <summary>
        /// Display mode id checked in IsApplicable; while that mode is off, the tab never applies.
        /// </summary>
        public static readonly Guid EditModeId = new Guid("f605b07f-66ac-43fc-81cd-b15f0b183cc7");
        public Guid Id => IdValue;
        public RibbonSurveyRouteTab()
        {
            InitializeComponent();
            DataContext = new RibbonSurveyRouteTabVM();
        }
        public double                              OrderIndex    => 2;
        public System.Windows.FrameworkElement     UI            => this;
        public string                              GroupName     => IoC.LanguageIsEnglish ? "Object" : "Объект";
        /// <summary>
        /// Throws on null instead of returning false. Otherwise it returns true only when the edit
        /// mode is enabled and the object is an INode for which IsSurveyRouteOrCopy() holds.
        /// </summary>
        public bool                                IsApplicable(IVisualObject selectedObject)
        {
            if (selectedObject == null) throw new ArgumentNullException(nameof(selectedObject));
            if (!IoC.Scene.HasDisplayModeEnabled(EditModeId)) return false;
            return selectedObject is INode node && node.IsSurveyRouteOrCopy();
        }
    }
}
