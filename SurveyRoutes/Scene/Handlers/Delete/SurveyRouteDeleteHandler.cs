/*
 * Deletes a survey route node's dependents and can put them back. Delete removes every copy of the
 * route from the scene along with the copies' reference marks, and unlinks all airway ribs from
 * the route. Restore re-adds the copies, undoes the mark deletions and relinks the recorded ribs.
 * The three lists hold what Delete removed, so Restore only has an effect on the same instance
 * after Delete; CreateNew hands out a fresh instance for each deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Scene.Handlers.Delete
{
    internal class SurveyRouteDeleteHandler : IVisualObjectDeleteHandler
    {

        public double Priority => 1;

        public bool IsForInnerSelection => false;

        /// <summary>
        /// Accepts only nodes whose ItemCode is the route code, so copies and other nodes are left
        /// to handlers such as SurveyRouteOrCopyDeleteHandler.
        /// </summary>
        public bool IsApplicable(IVisualObject visualObject)
        {
            if (!(visualObject is INode node)) 
                return false;

            if (node.ItemCode != VisualSurveyRoute.CodeValue) //удалить с помощью этого хендлера можно только route
                return false;

            return true;
        }

        public bool Delete(IVisualObject visualObject)
        {
            _surveyRoute = visualObject as INode ?? throw new ArgumentNullException(nameof(visualObject));

            if (_surveyRoute == null)
                return false;

            if (_surveyRoute.ItemCode != VisualSurveyRoute.CodeValue)
                return false;

            // Cleared first so that a reused instance restores only what this call removed.
            _surveyRouteCopies.Clear();
            _surveyRouteRibs.Clear();
            _nodeRefMarkDeleteCommands.Clear();
            _surveyRouteCopies.AddRange(SurveyRouteProperties.Copies(_surveyRoute)); 

            //Removing refmarks for the node
            foreach (var node in _surveyRouteCopies)
            {
                // Iterates a snapshot, so the loop is unaffected if executing a delete command
                // changes RefMarks; each command is kept so Restore can undo it.
                foreach (var refMark in node.RefMarks.ToList())
                {
                    var command = new DeleteCommand(refMark);
                    _nodeRefMarkDeleteCommands.Add(command);
                    command.Execute();
                }

                IoC.Scene.RemoveVisualObject(node);
            }

            // ToDictionary throws if two ribs share an Id. Links whose rib isn't in the scene are
            // still removed from the route but are not recorded, so Restore won't relink them.
            var ribDictionary = IoC.Scene.AllRibs().ToDictionary(r => r.Id);

            foreach (var link in SurveyRouteProperties.Ribs(_surveyRoute))
            {
                SurveyRouteProperties.RemoveRib(_surveyRoute, link.RibId);

                if (!ribDictionary.ContainsKey(link.RibId))
                    continue;

                var rib = ribDictionary[link.RibId];

                _surveyRouteRibs.Add(Tuple.Create(link, rib));

                rib.Render();
            }

            return true;
        }

        public void Restore()
        {
            if (_surveyRoute == null)
                return;

            foreach (var node in _surveyRouteCopies)
            {
                IoC.Scene.AddVisualObject(node);
            }

            foreach (var command in _nodeRefMarkDeleteCommands)
            {
                command.Undo();
            }
            


            foreach (var tuple in _surveyRouteRibs)
            {
                SurveyRouteProperties.AddRib(_surveyRoute, tuple.Item2, tuple.Item1.HasColor);

                tuple.Item2.Render();
            }
        }

        public IVisualObjectDeleteHandler CreateNew() => new SurveyRouteDeleteHandler();

        private INode _surveyRoute;
        private readonly List<Tuple<SurveyRouteRib, IRib>> _surveyRouteRibs = new List<Tuple<SurveyRouteRib, IRib>>();
        private readonly List<INode> _surveyRouteCopies = new List<INode>();
        private readonly List<DeleteCommand> _nodeRefMarkDeleteCommands = new List<DeleteCommand>();
    }
}
