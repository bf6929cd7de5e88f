/*
 * Repairs survey route data after a rib's Id changes. Reference marks on route and copy nodes that
 * lost their rib are reattached to the new rib, and route nodes' links to the old Id are replaced
 * with links to the new rib. Nothing happens unless the context is for an IRib and the new Id
 * resolves to a rib in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Scene.Handlers.Update
{
    internal class RibIdUpdateHandler : IVisualObjectIdUpdateHandler
    {
        public void Update(VisualObjectIdUpdateContext context)
        {
            if (context.ObjectType != typeof (IRib))
                return;

            var newRib = IoC.Scene.Rib(context.NewId);

            if (newRib == null)
                return;

            UpdateSurveyRouteLinks(newRib, context.OldId, context.Nodes, context.NodeRefMarksWithoutRibs);
        }

        private void UpdateSurveyRouteLinks(IRib rib, Guid oldRibId, IList<INode> nodes,
            IDictionary<Guid, (Guid ribId, int segmentIndex)> refMarksWithoutRibs)
        {
            foreach (var node in nodes)
            {
                if (!node.IsSurveyRouteOrCopy())
                    continue;

                foreach (var refMark in node.RefMarks)
                {
                    if (!refMarksWithoutRibs.ContainsKey(refMark.Id))
                        continue;

                    var (prevRibId, segmentIndex) = refMarksWithoutRibs[refMark.Id];

                    if (prevRibId != oldRibId)
                        continue;

                    // The saved index picks a segment of the new rib, so it must lie within
                    // rib.Segments; for example, an entry (oldRibId, 2) attaches the mark to
                    // rib.Segments[2].
                    refMark.RibSegment = rib.Segments[segmentIndex];
                    refMark.RecalculateLocation();
                }

                if (node.ItemCode != VisualSurveyRoute.CodeValue)
                    continue;

                foreach (var link in SurveyRouteProperties.Ribs(node).Where(l => l.RibId == oldRibId).ToList())
                {
                    SurveyRouteProperties.RemoveRib(node, oldRibId);
                    SurveyRouteProperties.AddRib(node, rib, link.HasColor);
                }
            }
        }
    }
}
