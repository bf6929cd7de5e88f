/*
 * Every helper adds what it builds to IoC.Scene, and the tests then read routes, airways and
 * searches back from that scene. Dispose undoes the constructor's change to CommonOptions.FilePath
 * and deletes the temp options file.
 */
using System;
using System.IO;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Options;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Display_Modes;
using SurveyRoutes.Survey_Routes.Display_Modes;
using Xunit;

namespace Tests.SurveyRoutes
{
    // IoC and the module's services are static, so these tests run alone, one at a time.
    [CollectionDefinition("SurveyRoutes", DisableParallelization = true)]
    public class SurveyRoutesCollection
    {
    }

    /// <summary>
    /// Each test starts on fresh host services with the module's display modes bound as its
    /// Initialize binds them, no mode on, and options in a temp file with interpolation off.
    /// </summary>
    public abstract class SurveyRouteTestBase : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance gives every test its own options file.
        /// </summary>
        private readonly string _optionsPath = Path.Combine(Path.GetTempPath(), $"SurveyRoutes.{Guid.NewGuid():N}.options.xml");
        /// <summary>
        /// Read during construction, before the constructor replaces it, so Dispose can put back
        /// the path that was there before.
        /// </summary>
        private readonly string _previousOptionsPath = CommonOptions.FilePath;

        protected SurveyRouteTestBase()
        {
            // Resetting first makes the bindings below go into the fresh container. ClearAll runs
            // last, after the modes are bound.
            IoC.Reset();
            CommonOptions.FilePath = _optionsPath;
            // Set after FilePath points to this test's file. A new SurveyRouteOptions reads the
            // value back from that file, as IndicatorTests checks.
            SurveyRouteOptions.Default.UseInterpolation = false;
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteHorizontalRibLengthMode>().InSingletonScope();
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteInclinedRibLengthMode>().InSingletonScope();
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteVerticalRibLengthMode>().InSingletonScope();
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteTotalRibLengthMode>().InSingletonScope();
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteTotalTimeMode>().InSingletonScope();
            IoC.Default.Bind<ISurveyRouteDisplayMode>().To<DisplaySurveyRouteColorMode>().InSingletonScope();
            SurveyRouteService.Default.ClearAll();
        }

        public void Dispose()
        {
            CommonOptions.FilePath = _previousOptionsPath;
            File.Delete(_optionsPath);
        }

        protected static Node Route()
        {
            // Route and Copy differ in the number passed to Node and in the main id that Copy
            // sets.
            var route = new Node(9674);
            IoC.Scene.AddVisualObject(route);
            return route;
        }

        protected static Node Copy(INode main)
        {
            var copy = new Node(9675);
            // Tying the copy to the main route's Id lets the copy read and write that route's
            // data.
            copy.SetMainId(main.Id);
            IoC.Scene.AddVisualObject(copy);
            return copy;
        }

        protected static RibEndNode End(double x, double y)
        {
            // Ends built this way all lie at elevation 0.
            return new RibEndNode(x, y, 0);
        }

        protected static Rib Airway(RibEndNode from, RibEndNode to, string name, double airflow)
        {
            var rib = new Rib(from, to) { Name = name };
            // Stores the given airflow on the rib. The path description test passes negative, zero
            // and positive values.
            ERP.AirflowProperties.RibProperties.SetTgdQ(rib, airflow);
            IoC.Scene.AddVisualObject(rib);
            return rib;
        }

        /// <summary>
        /// An airway through the points (x, y, elevation); the first and last are its ends.
        /// </summary>
        protected static Rib Airway(params (double X, double Y, double Z)[] points)
        {
            // The points between the first and the last become inner nodes. With two points,
            // Take(0) yields none; with one point, Take(-1) yields none and both ends sit on the
            // same point; an empty array throws at points[0].
            var inner = points.Skip(1).Take(points.Length - 2).Select(p => new RibInnerNode(p.X, p.Y, p.Z)).ToArray();
            var first = points[0];
            var last = points[points.Length - 1];
            var rib = new Rib(new RibEndNode(first.X, first.Y, first.Z), new RibEndNode(last.X, last.Y, last.Z), inner);
            IoC.Scene.AddVisualObject(rib);
            return rib;
        }

        protected static Rib Airway()
        {
            // A level airway 10 long along the x axis.
            return Airway((0, 0, 0), (10, 0, 0));
        }
    }
}
