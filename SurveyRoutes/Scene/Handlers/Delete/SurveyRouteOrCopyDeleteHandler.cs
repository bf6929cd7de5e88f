/*
 * Handles deleting a route or copy node by removing only that node's own reference marks,
 * recording each removal so Restore can undo it. Unlike SurveyRouteDeleteHandler, it leaves copies
 * and rib links untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Handlers.Delete
{
    internal class SurveyRouteOrCopyDeleteHandler : IVisualObjectDeleteHandler //Т.к. имеем приоритет 0 и IsApplicable(IVisualObject visualObject) возвращает true для ШВ точек и копий ШВ, то реализован данный хендлер для удаления выше перечисленных типов узлов
    {
        public double Priority => 0;

        public bool IsForInnerSelection => false;

        /// <summary>
        /// True for any INode that IsSurveyRouteOrCopy reports as a route or copy, so a route node
        /// matches both this handler and SurveyRouteDeleteHandler, which has Priority 1.
        /// </summary>
        public bool IsApplicable(IVisualObject visualObject)
        {
            return visualObject is INode node && node.IsSurveyRouteOrCopy();
        }

        public bool Delete(IVisualObject visualObject)
        {
            _surveyRoute = visualObject as INode ?? throw new ArgumentNullException(nameof(visualObject));

            if (_surveyRoute == null)
                return false;

            _nodeRefMarkDeleteCommands.Clear();

            // ToList iterates a snapshot, so executing a command can't disturb the loop.
            foreach (var refMark in _surveyRoute.RefMarks.ToList())
            {
                var command = new DeleteCommand(refMark);
                _nodeRefMarkDeleteCommands.Add(command);
                command.Execute();
            }

            return true;
        }

        public void Restore()
        {
            if (_surveyRoute == null)
                return;

            foreach (var command in _nodeRefMarkDeleteCommands)
                command.Undo();
        }

        public IVisualObjectDeleteHandler CreateNew() => new SurveyRouteOrCopyDeleteHandler();

        private INode _surveyRoute;
        private readonly List<DeleteCommand> _nodeRefMarkDeleteCommands = new List<DeleteCommand>();
    }
}
