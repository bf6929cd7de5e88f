/*
 * After a node's Id changes, every survey route copy among the context's nodes whose MainId equals
 * the old Id is given the new Id as its MainId.
 */
using System;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Scene.Handlers.Update
{
    internal class SurveyRouteIdUpdateHandler : IVisualObjectIdUpdateHandler
    {
        public void Update(VisualObjectIdUpdateContext context)
        {
            if (context.ObjectType != typeof (INode))
                return;
            else
                UpdateCopies(context.OldId, context.NewId, context.Nodes);
        }

        private void UpdateCopies(Guid oldId, Guid newId, IList<INode> nodes)
        {
            foreach (var node in nodes)
            {
                // Nodes with any other ItemCode are skipped.
                if (node.ItemCode != VisualSurveyRouteCopy.CodeValue)
                    continue;

                var mainId = SurveyRouteProperties.MainId(node);

                if (mainId == oldId)
                    SurveyRouteProperties.SetMainId(node, newId);
            }
        }
    }
}
