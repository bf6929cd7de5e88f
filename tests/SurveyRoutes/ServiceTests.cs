/*
 * Each test builds its airways and routes in the scene through the base class helpers, which start
 * every test with an empty service and no display mode on. The report test writes a real .docx to
 * a temp path and reopens it with the Open XML SDK. It checks the text and the schema of the body
 * and the table properties. The save test binds the scheme handlers itself and round-trips the
 * display modes through an in-memory DataProvider.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Search;
using SurveyRoutes.Services;
using SurveyRoutes.Services.Handlers;
using SurveyRoutes.Services.Reports;
using SurveyRoutes.Survey_Routes.Display_Modes;
using Xunit;

namespace Tests.SurveyRoutes
{
    // Path description, Word report, display modes saved with the scheme, search.
    [Collection("SurveyRoutes")]
    public class ServiceTests : SurveyRouteTestBase
    {
        [Fact]
        public void PathDescriptionFollowsTheAirflowAndListsUnreachedAirwaysLast()
        {
            // Only this end has HasAtmosphere set, and airway A leaves it, so A opens the
            // description.
            var surface = End(0, 0);
            surface.HasAtmosphere = true;
            var n1 = End(10, 0);
            var n2 = End(20, 0);
            var n5 = End(60, 0);
            var n6 = End(70, 0);
            var n9 = End(40, 20);
            var route = Route();
            // E ends at n2 with a negative airflow, so the walk that reaches n2 continues into E.
            // That is why E follows B in the expected text.
            foreach (var rib in new[]
            {
                Airway(surface, n1, "A", 10),
                Airway(n1, n2, "B", 6),
                Airway(n1, End(10, 10), "C", 4),
                Airway(End(30, 0), n2, "E", -6), // drawn against the airflow
                Airway(n2, End(20, -10), "Z", 0), // no airflow: never followed
                Airway(n9, End(50, 20), "G", 2), // starts where air comes in from off the route
                Airway(n5, n6, "F", 1), // nothing leads here
                Airway(n6, End(80, 0), " ", 1), // unreached and unnamed: left out
            })
            {
                route.AddRib(rib);
            }
            // This airway is in the scene but not on the route, so air reaches n9 from outside it.
            // G therefore starts its own path, listed after A, B, E and C.
            Airway(End(40, 10), n9, "Intake", 2);

            // longest path first, each name once, then the unreached ones sorted
            Assert.Equal("A, B, E, C, G, F, Z", SurveyRouteService.Default.GenerateOrderedPathsDescription(route));
        }

        [Fact]
        public void ReportWritesTheRoutesNumberNameAndIndicatorsInARowUnderTheHeader()
        {
            var route = Route();
            route.SetNumber("7");
            route.SetName("North");
            route.AddRib(Airway(End(0, 0), End(1500, 0), "Drift", 5));
            var path = Path.Combine(Path.GetTempPath(), $"SurveyRoutes.{Guid.NewGuid():N}.docx");

            // GenerateAndDownload asks for the path in a WPF save dialog; the document is built here
            try
            {
                // The arguments must match the private method's parameters: the path first, then
                // the route list. If the method is renamed or not found, GetMethod returns null
                // and Invoke throws a NullReferenceException.
                typeof(SurveyRouteReport).GetMethod("PopulateReport", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { path, SurveyRouteService.Default.Routes.ToList() });
                // The using block closes the package before the finally block deletes the file.
                using (var document = WordprocessingDocument.Open(path, false))
                {
                    var body = document.MainDocumentPart.Document.Body;
                    // The heading paragraph ends with the route count, and the service holds
                    // exactly one route here.
                    Assert.EndsWith("Количество маршрутов - 1", body.Elements<Paragraph>().First().InnerText);
                    var rows = body.Elements<Table>().Single().Elements<TableRow>().ToList();
                    // One header row plus one row for each route; with one route that makes 2.
                    Assert.Equal(2, rows.Count);
                    // Each cell becomes the array of its paragraphs' texts, so cells[1] lists the
                    // name, the airway names and the indicator lines in order.
                    var cells = rows[1].Elements<TableCell>().Select(c => c.Elements<Paragraph>().Select(p => p.InnerText).ToArray()).ToArray();
                    Assert.Equal(new[] { "7" }, cells[0]);
                    // 1500 m level: 1500 / 0.9 s is 27.8 min
                    Assert.Equal(new[] { "(North)", "Drift", "Время профилактического обхода по маршруту – 28 мин.",
                        $"Протяжённость маршрута – {1.5} км." }, cells[1]);
                    // the body and the table properties hold what the schema allows there, in its order
                    Assert.DoesNotContain(new OpenXmlValidator().Validate(document), e => e.Node is Body || e.Node is TableProperties);
                }
            }
            finally
            {
                // Runs even when an assert fails, so no report file is left in the temp folder.
                File.Delete(path);
            }
        }

        [Fact]
        public void EnabledDisplayModesAreSavedWithTheSchemeAndReadBack()
        {
            // The base class binds no load or save handler, so this test binds them before saving.
            IoC.Default.Bind<ILoadHandler>().To<SurveyRouteLoadHandler>().InSingletonScope();
            IoC.Default.Bind<ISaveHandler>().To<SurveyRouteSaveHandler>();
            var service = SurveyRouteService.Default;
            var scheme = new DataProvider();

            service.EnableDisplayMode(DisplaySurveyRouteHorizontalRibLengthMode.IdValue);
            service.EnableDisplayMode(DisplaySurveyRouteColorMode.IdValue);
            // The scheme is saved with the horizontal-length and colour modes on.
            IoC.Scene.Save(scheme);
            // These changes come after the save. The asserts show that loading restores the saved
            // set: horizontal is back on, and vertical, enabled only afterwards, ends up off.
            service.DisableDisplayMode(DisplaySurveyRouteHorizontalRibLengthMode.IdValue);
            service.EnableDisplayMode(DisplaySurveyRouteVerticalRibLengthMode.IdValue);

            IoC.Scene.Load(scheme, false);
            Assert.True(service.HasDisplayModeEnabled(DisplaySurveyRouteHorizontalRibLengthMode.IdValue));
            Assert.True(service.HasDisplayModeEnabled(DisplaySurveyRouteColorMode.IdValue));
            Assert.False(service.HasDisplayModeEnabled(DisplaySurveyRouteVerticalRibLengthMode.IdValue));
        }

        [Fact]
        public void SearchFindsLivingAirwaysThatNoRouteLists()
        {
            var first = Route();
            var second = Route();
            var shared = Airway();
            var own = Airway();
            var free = Airway();
            // A fourth airway in no route, marked Liquidated; it must not appear in the results.
            Airway().BranchType = RibBranchTypes.Liquidated;
            first.AddRib(shared);
            first.AddRib(own);
            // Listed by the second route only as an outline link, it still counts as listed.
            second.AddRib(shared, false);

            // Only the airway that no route links is found.
            Assert.Equal(new ITextSearchable[] { free }, new RibsWithoutSurveyRouteSearch().Search());
        }
    }
}
