using System;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Options;
using SurveyRoutes.Services;
using SurveyRoutes.Survey_Routes.Display_Modes;
using SurveyRoutes.Survey_Routes.Indicators;
using Xunit;

namespace Tests.SurveyRoutes
{
    // Lengths, survey time, indicators and display modes.
    [Collection("SurveyRoutes")]
    public class IndicatorTests : SurveyRouteTestBase
    {
        private static readonly double Diagonal = 10 * Math.Sqrt(2);

        // Rise over 10 on the plan for a dip, and the segment's length in space.
        private static double Rise(double dip) => 10 * Math.Tan(dip * (Math.PI / 180));

        private static double Slope(double dip) => 10 / Math.Cos(dip * (Math.PI / 180));

        /// <summary>
        /// Segments with dips 5 and 0 (100 long) and 10; 45 and 70; 90 (20 long); and a link to an
        /// airway no longer in the scene.
        /// </summary>
        private static INode MeasuredRoute()
        {
            var route = Route();
            route.AddRib(Airway((0, 0, Rise(5)), (10, 0, 0), (110, 0, 0), (120, 0, Rise(10))));
            route.AddRib(Airway((200, 0, 10), (210, 0, 0), (220, 0, Rise(70))));
            route.AddRib(Airway((300, 0, 0), (300, 0, -20)));
            var removed = Airway();
            route.AddRib(removed);
            IoC.Scene.RemoveVisualObject(removed);
            return route;
        }

        [Fact]
        public void LengthsSumSegmentsByDipAndABoundaryDipGoesToTheSteeperType()
        {
            var route = MeasuredRoute();
            var service = SurveyRouteService.Default;

            Assert.Equal(Slope(5) + 100, service.CalculateHorizontalRibsLength(route), 9);
            Assert.Equal(Slope(10) + Diagonal, service.CalculateInclinedRibsLength(route), 9);
            Assert.Equal(Slope(70) + 20, service.CalculateVerticalRibsLength(route), 9);
            Assert.Equal(Slope(5) + 100 + Slope(10) + Diagonal + Slope(70) + 20, service.CalculateTotalRibsLength(route), 9);
        }

        [Fact]
        public void SurveyTimeTakesEachTypesLowestSpeedOrInterpolatesByDip()
        {
            var route = MeasuredRoute();
            var service = SurveyRouteService.Default;
            var level = 100 / 0.9; // a level segment is walked at 0.9 either way

            Assert.Equal(level + Slope(5) / 0.73 + (Slope(10) + Diagonal) / 0.1194 + (Slope(70) + 20) / 0.117,
                service.CalculateRibsTime(route), 9);

            SurveyRouteOptions.Default.UseInterpolation = true;
            Assert.True(new SurveyRouteOptions().UseInterpolation); // kept in the options file

            // 0.9 to 0.73 over 0..10 degrees, 0.73 to 0.1194 over 10..70, 0.1194 to 0.117 over 70..90
            var at5 = 0.9 - 0.17 * 5 / 10;
            var at45 = 0.73 - 0.6106 * 35 / 60;
            Assert.Equal(level + Slope(5) / at5 + Slope(10) / 0.73 + Diagonal / at45 + Slope(70) / 0.1194 + 20 / 0.117,
                service.CalculateRibsTime(route), 9);
        }

        [Fact]
        public void IndicatorShowsItsValueWhileItsModeIsOn()
        {
            var route = MeasuredRoute();
            var indicator = new SurveyRouteVerticalRibLengthIndicator();
            Assert.False(indicator.IsApplicable);

            SurveyRouteService.Default.EnableDisplayMode(DisplaySurveyRouteVerticalRibLengthMode.IdValue);
            Assert.True(indicator.IsApplicable);
            Assert.Equal("49.2", indicator.ValueStr(route)); // 29.24 + 20
            Assert.Throws<ArgumentNullException>(() => indicator.ValueStr(null));
        }

        [Fact]
        public void EachDisplayModeSwitchesOnAndOffOnItsOwn()
        {
            var service = SurveyRouteService.Default;
            var ids = service.DisplayModes().Keys.ToList();
            Assert.Equal(6, ids.Count);

            // every mode has its own exclusive token, so switching one on leaves the others on
            foreach (var id in ids)
                service.EnableDisplayMode(id);
            Assert.All(ids, id => Assert.True(service.HasDisplayModeEnabled(id)));

            service.DisableDisplayMode(DisplaySurveyRouteTotalTimeMode.IdValue);
            Assert.Equal(ids.Where(id => id != DisplaySurveyRouteTotalTimeMode.IdValue), ids.Where(service.HasDisplayModeEnabled));

            var unknown = Guid.NewGuid(); // an id no mode has is still recorded
            service.EnableDisplayMode(unknown);
            Assert.True(service.HasDisplayModeEnabled(unknown));
        }
    }
}
