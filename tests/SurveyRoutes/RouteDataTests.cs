using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using Xunit;

namespace Tests.SurveyRoutes
{
    // Route data and airway links.
    [Collection("SurveyRoutes")]
    public class RouteDataTests : SurveyRouteTestBase
    {
        [Fact]
        public void AirwayLinksKeepTheirColourAndTheLastColouringRoutePaints()
        {
            var first = Route();
            var second = Route();
            var painted = Airway();
            var outlined = Airway();

            first.AddRib(painted);
            first.AddRib(outlined, false);
            first.AddRib(painted, false); // already linked: nothing changes
            Assert.Equal(new[] { (painted.Id, true), (outlined.Id, false) }, first.Ribs().Select(l => (l.RibId, l.HasColor)));
            Assert.Same(first, painted.PaintingSurveyRoute());

            second.AddRib(painted);
            Assert.False(first.Rib(painted.Id).HasColor);
            Assert.True(second.Rib(painted.Id).HasColor);
            Assert.Same(second, painted.PaintingSurveyRoute());

            second.RemoveRib(painted.Id);
            Assert.Null(second.Rib(painted.Id));
            Assert.Same(first, painted.PaintingSurveyRoute()); // looked up again among the routes
            first.RemoveRib(painted.Id);
            first.RemoveRib(painted.Id); // not linked any more: nothing changes
            Assert.Null(painted.PaintingSurveyRoute());
            Assert.Equal(outlined.Id, Assert.Single(first.Ribs()).RibId);

            // an outline link leaves the painting route; a route that lost the colour drops its
            // link without clearing the route that took it over
            var shared = Airway();
            first.AddRib(shared);
            second.AddRib(shared, false);
            Assert.Same(first, shared.PaintingSurveyRoute());
            var third = Route();
            third.AddRib(shared);
            first.RemoveRib(shared.Id);
            Assert.Same(third, shared.PaintingSurveyRoute());
            // looked up again, as after a reload, the route painting in colour comes before an
            // earlier route's outline link
            second.AddRib(painted, false);
            third.AddRib(painted);
            painted.RemoveAttachedProperty(SurveyRouteProperties.PaintingSurveyRouteField);
            Assert.Same(third, painted.PaintingSurveyRoute());
        }

        [Fact]
        public void NumberAndNameMakeTheDisplayName()
        {
            var route = Route();
            Assert.Equal("A1", route.RouteDisplayName()); // unset number reads A1, unset name is empty

            route.SetName(" North ");
            Assert.Equal("A1 (North)", route.RouteDisplayName());
            route.SetNumber("B2");
            Assert.Equal("B2 (North)", route.RouteDisplayName());
            route.SetNumber(" ");
            Assert.Equal("North", route.RouteDisplayName());
        }

        [Fact]
        public void CopyReadsAndWritesItsMainRoute()
        {
            var route = Route();
            var copy = Copy(route);
            Copy(Route());
            var rib = Airway();

            copy.SetNumber("7");
            copy.SetName("Shaft");
            copy.AddRib(rib);

            Assert.Equal("7 (Shaft)", route.RouteDisplayName());
            Assert.Equal("7 (Shaft)", copy.RouteDisplayName());
            Assert.Null(copy.CustomFields[SurveyRouteProperties.NameField]);
            Assert.Equal(rib.Id, Assert.Single(route.Ribs()).RibId);
            Assert.Same(route, copy.Main());
            Assert.Equal(new INode[] { copy }, route.Copies());

            copy.Render();
            route.SetName("Drift");
            Assert.True(copy.NeedRendering); // the main route's change redraws its copies
        }
    }
}
