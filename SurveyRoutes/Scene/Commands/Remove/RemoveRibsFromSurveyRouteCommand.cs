/*
 * Detaches every rib that is currently selected in the scene from one survey route node, as a
 * single undoable step. Execution builds a container with one removal command per selected rib id
 * and runs them together. The container is kept so that undo and the detached-rib count can read
 * it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Commands.Remove
{
    internal class RemoveRibsFromSurveyRouteCommand : SceneCommandBase
    {
        public INode SurveyRoute { get; private set; }

        private ContainerCommand _containerCommand;

        public RemoveRibsFromSurveyRouteCommand(INode surveyRoute)
        {
            SurveyRoute = surveyRoute ?? throw new ArgumentNullException(nameof(surveyRoute));
        }

        /// <summary>
        /// Counts only the child removal commands that report IsExecuted, so it is 0 before the
        /// first execution or when there were no children.
        /// </summary>
        public int DetachedRibsCount => _containerCommand?.Commands.Any() == true ? _containerCommand.Commands.OfType<RemoveSurveyRouteRibCommand>().Count(c => c.IsExecuted) : 0;

        public override string DisplayName => IoC.LanguageIsEnglish ? "Detaching airways from a survey route" : "Отсоединение выделенных выработок";

        protected override bool ExecuteInternal()
        {
            List<IRib> selectedRibs = IoC.Scene.SelectedObjects.OfType<IRib>().ToList();
            // With nothing selected the command reports failure and creates no container, so a
            // later undo does nothing.
            if (selectedRibs.Count == 0) return false;

            _containerCommand = new ContainerCommand();
            foreach (IRib rib in selectedRibs)
            {
                var childCommand = new RemoveSurveyRouteRibCommand(SurveyRoute, rib.Id);
                _containerCommand.Add(childCommand);
            }

            _containerCommand.Execute();
            return _containerCommand.IsExecuted;
        }

        protected override void UndoInternal()
        {
            _containerCommand?.Undo();
        }
    }
}
