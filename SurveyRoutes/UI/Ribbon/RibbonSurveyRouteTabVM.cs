/*
 * View model behind the survey route ribbon tab. It lazily creates the three command objects the
 * tab binds to and refreshes their CanExecute state whenever the scene selection changes. It also
 * listens for two shell events that run the rib-related commands, and offers static helpers that
 * read the selected survey routes from the scene.
 */
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Shell_Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.UI.Ribbon
{
    class RibbonSurveyRouteTabVM : ViewModelBase
    {
        /// <summary>
        /// Shell event ids compared in ShellEventHandler; other event ids are ignored.
        /// </summary>
        static readonly Guid SelectRibSurveyRoutesEventId        = new Guid("6ed8990d-0c75-417c-a022-cb5d80fb886a");
        static readonly Guid DeleteRibSurveyRoutesEventId        = new Guid("0fdfa746-524f-4999-8ab7-e36b31e089a3");
        SelectSurveyRouteRibsShellCommand _selectSurveyRouteRibsCommand;
        RemoveSurveyRouteShellCommand     _removeSurveyRouteCommand;
        CreateSurveyRouteCopyShellCommand _createCopyCommand;

        /// <summary>
        /// Each command is created on first access and then cached, so the refresh calls below act
        /// on the same instances the tab's buttons are bound to.
        /// </summary>
        public SelectSurveyRouteRibsShellCommand SelectSurveyRouteRibsCommand
            => _selectSurveyRouteRibsCommand  ?? (_selectSurveyRouteRibsCommand  = new SelectSurveyRouteRibsShellCommand());
        public RemoveSurveyRouteShellCommand     RemoveSurveyRouteCommand
            => _removeSurveyRouteCommand      ?? (_removeSurveyRouteCommand      = new RemoveSurveyRouteShellCommand());
        public CreateSurveyRouteCopyShellCommand CreateCopyCommand
            => _createCopyCommand             ?? (_createCopyCommand             = new CreateSurveyRouteCopyShellCommand());

        public RibbonSurveyRouteTabVM()
        {
            // Re-evaluates all three commands on every selection change so the buttons' enabled
            // state follows the current selection.
            IoC.Scene.SelectionChanged += (o, e) =>
            {
                SelectSurveyRouteRibsCommand.RefreshCanExecute();
                RemoveSurveyRouteCommand.RefreshCanExecute();
                CreateCopyCommand.RefreshCanExecute();
            };

            // With no shell available, the null-conditional skips the subscription and the two
            // shell events are never handled.
            IoC.Shell?.SubscribeShellEvent(ShellEventHandler);
        }

        private void ShellEventHandler(object sender, ShellEventArgs e)
        {
            // A fresh command is created and executed with a null parameter for each matching
            // event, independent of the cached commands above.
            if (e.EventId == SelectRibSurveyRoutesEventId)
                new SelectSurveyRouteForRibsShellCommand().Execute(null);
            else
            if (e.EventId == DeleteRibSurveyRoutesEventId)
                new RemoveRibsSurveyRoutesShellCommand().Execute(null);
        }

        /// <summary>
        /// Looks only at the last selected object. When it is a survey route or copy, it returns
        /// the result of SurveyRouteProperties.Main for that node; otherwise it returns null.
        /// </summary>
        public static INode SelectedSurveyRoute()
            => IoC.Scene.LastSelected is INode n && n.IsSurveyRouteOrCopy() ? SurveyRouteProperties.Main(n) : null;

        /// <summary>
        /// Unlike SelectedSurveyRoute, this keeps every selected node whose ItemCode matches the
        /// route or copy code. The query is lazy and re-reads the selection each time it is
        /// enumerated.
        /// </summary>
        public static IEnumerable<INode> SelectedSurveyRoutes()
            => IoC.Scene.SelectedObjects.OfType<INode>().Where(n =>
            {
                int itemCode = n.ItemCode;
                return itemCode == VisualSurveyRoute.CodeValue || itemCode == VisualSurveyRouteCopy.CodeValue;
            });
    }
}
