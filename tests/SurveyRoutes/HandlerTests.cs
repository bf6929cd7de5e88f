/*
 * Calls the survey-route delete, split and id-update handlers in the host's order and checks route
 * links, copies and reference marks. For deletion, the handler's Delete runs before the object
 * leaves the scene and Restore runs after it is added back, so the tests remove and re-add objects
 * themselves between the calls. Links compares a route's links as (airway id, coloured) pairs in
 * the route's order, so each check covers order and colour together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Handlers.Delete;
using SurveyRoutes.Scene.Handlers.Split;
using SurveyRoutes.Scene.Handlers.Update;
using Xunit;

namespace Tests.SurveyRoutes
{
    // Scene handlers, called the way the host calls them.
    [Collection("SurveyRoutes")]
    public class HandlerTests : SurveyRouteTestBase
    {
        private static (Guid, bool)[] Links(INode route) => route.Ribs().Select(l => (l.RibId, l.HasColor)).ToArray();

        [Fact]
        public void DeletingAnAirwayUnlinksItFromEveryRouteAndRestoreRelinksIt()
        {
            var first = Route();
            var second = Route();
            var rib = Airway();
            var kept = Airway();
            first.AddRib(rib);
            second.AddRib(kept);
            second.AddRib(rib, false);

            var handler = new SurveyRouteRibDeleteHandler();
            // Delete returns true and unlinks the airway from each route that held it, whether the
            // link was coloured or an outline.
            Assert.True(handler.Delete(rib));
            IoC.Scene.RemoveVisualObject(rib);
            Assert.Empty(first.Ribs());
            Assert.Equal(new[] { (kept.Id, true) }, Links(second));

            IoC.Scene.AddVisualObject(rib);
            // Restore puts each link back in its old position with its old colour: on the second
            // route, after kept and as an outline.
            handler.Restore();
            Assert.Equal(new[] { (rib.Id, true) }, Links(first));
            Assert.Equal(new[] { (kept.Id, true), (rib.Id, false) }, Links(second));
        }

        [Fact]
        public void DeletingARouteRemovesItsCopiesAndLinksAndRestoreBringsThemBack()
        {
            var route = Route();
            var marked = Copy(route);
            var plain = Copy(route);
            var other = Route();
            var otherCopy = Copy(other);
            var painted = Airway();
            var outlined = Airway();
            var gone = Airway();
            route.AddRib(painted);
            route.AddRib(gone);
            route.AddRib(outlined, false);
            IoC.Scene.RemoveVisualObject(gone);
            // A reference mark placed on one copy, over the painted airway's first segment.
            var mark = new NodeRefMark(marked, painted.Segments[0], 5);
            IoC.Scene.AddVisualObject(mark);

            var handler = new SurveyRouteDeleteHandler();
            Assert.True(handler.Delete(route));
            IoC.Scene.RemoveVisualObject(route);
            // Deleting the route also removes its copies from the scene, leaving only the other
            // route and its copy.
            Assert.Equal(new INode[] { other, otherCopy }, IoC.Scene.AllNodes());
            Assert.Empty(marked.RefMarks);
            Assert.Empty(route.Ribs());
            // With the links gone, the painted airway has no painting route.
            Assert.Null(painted.PaintingSurveyRoute());

            IoC.Scene.AddVisualObject(route);
            handler.Restore();
            // Restore returns the copies in their original order and puts the mark back on its
            // copy.
            Assert.Equal(new INode[] { marked, plain }, route.Copies());
            Assert.Same(mark, Assert.Single(marked.RefMarks));
            // the link to the airway no longer in the scene is not brought back
            Assert.Equal(new[] { (painted.Id, true), (outlined.Id, false) }, Links(route));
            Assert.Same(route, painted.PaintingSurveyRoute());
        }

        [Fact]
        public void DeletingARouteCopyRemovesItsMarksAndRestoreBringsThemBack()
        {
            var route = Route();
            var copy = Copy(route);
            var rib = Airway();
            var first = new NodeRefMark(copy, rib.Segments[0], 2);
            var second = new NodeRefMark(copy, rib.Segments[0], 8);
            IoC.Scene.AddVisualObject(first);
            IoC.Scene.AddVisualObject(second);

            var handler = new SurveyRouteOrCopyDeleteHandler();
            Assert.True(handler.IsApplicable(route) && handler.IsApplicable(copy));
            Assert.False(handler.IsApplicable(new Node(1)) || handler.IsApplicable(rib));
            Assert.True(handler.Delete(copy));
            IoC.Scene.RemoveVisualObject(copy);
            Assert.Empty(copy.RefMarks);

            IoC.Scene.AddVisualObject(copy);
            handler.Restore();
            // Both marks come back in their original order.
            Assert.Equal(new INodeRefMark[] { first, second }, copy.RefMarks);
        }

        [Fact]
        public void SplitGivesTheNewAirwayTheOldOnesLinks()
        {
            var first = Route();
            var second = Route();
            var third = Route();
            var old = Airway();
            var split = Airway();
            first.AddRib(old);
            second.AddRib(old, false);

            // The new airway is linked right after the old one on each route that has the old one,
            // with the same colour; unrelated routes are untouched.
            new SurveyRouteRibSplitHandler().Split(old, split);
            Assert.Equal(new[] { (old.Id, true), (split.Id, true) }, Links(first));
            Assert.Equal(new[] { (old.Id, false), (split.Id, false) }, Links(second));
            Assert.Empty(third.Ribs());
        }

        [Fact]
        public void AirwayIdUpdateRelinksTheRoutesAndMarks()
        {
            var route = Route();
            var copy = Copy(route);
            var rib = Airway((0, 0, 0), (10, 0, 0), (20, 0, 0));
            var other = Airway();
            route.AddRib(other);
            route.AddRib(rib, false);
            var mark = new NodeRefMark(copy, rib.Segments[1], 4);
            IoC.Scene.AddVisualObject(mark);
            var oldId = rib.Id;
            rib.Id = Guid.NewGuid();
            // The mark's segment is cleared, so the handler must find it again from the saved
            // (airway id, segment index) entry.
            mark.RibSegment = null; // the host has lost the mark's airway
            var nodes = new List<INode> { route, copy };
            // Maps the mark id to its old airway id and to segment index 1, the second segment.
            var marks = new Dictionary<Guid, (Guid, int)> { [mark.Id] = (oldId, 1) };
            var handler = new RibIdUpdateHandler();

            // With an unknown new id the handler changes nothing: the route still links oldId and
            // the mark stays unset.
            handler.Update(new VisualObjectIdUpdateContext(typeof(IRib), oldId, Guid.NewGuid(), nodes, marks));
            Assert.Equal(new[] { (other.Id, true), (oldId, false) }, Links(route)); // no airway has that id
            Assert.Null(mark.RibSegment);

            // With the airway's real new id, the link is renamed in place, keeping its position
            // and outline state, and the mark is reattached to segment 1.
            handler.Update(new VisualObjectIdUpdateContext(typeof(IRib), oldId, rib.Id, nodes, marks));
            Assert.Equal(new[] { (other.Id, true), (rib.Id, false) }, Links(route));
            Assert.Same(rib.Segments[1], mark.RibSegment);
        }

        [Fact]
        public void RouteIdUpdateMovesItsCopiesToTheNewId()
        {
            var route = Route();
            var copy = Copy(route);
            var other = Route();
            var otherCopy = Copy(other);
            var oldId = route.Id;
            route.Id = Guid.NewGuid();

            new SurveyRouteIdUpdateHandler().Update(
                new VisualObjectIdUpdateContext(typeof(INode), oldId, route.Id, IoC.Scene.AllNodes().ToList()));
            // The copy resolves its main route under the new id, and the other route's copy is
            // untouched.
            Assert.Same(route, copy.Main());
            Assert.Equal(new INode[] { copy }, route.Copies());
            Assert.Same(other, otherCopy.Main());
        }
    }
}
