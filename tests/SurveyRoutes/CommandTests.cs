using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Commands.Add;
using SurveyRoutes.Scene.Commands.Remove;
using Xunit;

namespace Tests.SurveyRoutes
{
    // S7: attach and detach commands with undo.
    [Collection("SurveyRoutes")]
    public class CommandTests : SurveyRouteTestBase
    {
        [Fact]
        public void AttachCommandLinksTheSelectedAirwaysAndUndoGivesThePaintingBack()
        {
            var route = Route();
            var painter = Route();
            var taken = Airway();
            var linked = Airway();
            painter.AddRib(taken);
            route.AddRib(linked, false);
            IoC.Scene.AddSelectedObject(taken, linked);

            var command = new AddRibsToSurveyRouteCommand(route);
            command.Execute().Register();
            Assert.Equal(1, command.AttachedRibsCount); // the airway already on the route is left as it is
            Assert.True(route.Rib(taken.Id).HasColor);
            Assert.False(painter.Rib(taken.Id).HasColor);
            Assert.Same(route, taken.PaintingSurveyRoute());

            Assert.True(IoC.UndoStack.Undo());
            Assert.Equal(0, command.AttachedRibsCount);
            Assert.Null(route.Rib(taken.Id));
            Assert.False(route.Rib(linked.Id).HasColor);
            Assert.True(painter.Rib(taken.Id).HasColor);
            Assert.Same(painter, taken.PaintingSurveyRoute());

            command.Execute();
            Assert.Equal(1, command.AttachedRibsCount);
            Assert.True(route.Rib(taken.Id).HasColor);
        }

        [Fact]
        public void UndoOfAttachLeavesAnotherRoutesOutlineLinkUncoloured()
        {
            var route = Route();
            var outliner = Route();
            var rib = Airway();
            outliner.AddRib(rib, false);
            IoC.Scene.AddSelectedObject(rib);

            var command = new AddRibsToSurveyRouteCommand(route);
            command.Execute();
            command.Undo();
            Assert.False(outliner.Rib(rib.Id).HasColor);
        }

        [Fact]
        public void DetachCommandUnlinksTheSelectedAirwaysOfTheMainRouteAndUndoRelinksThem()
        {
            var route = Route();
            var painted = Airway();
            var outlined = Airway();
            route.AddRib(painted);
            route.AddRib(outlined, false);
            IoC.Scene.AddSelectedObject(painted, outlined, Airway());

            var command = new RemoveRibsFromSurveyRouteCommand(Copy(route));
            command.Execute().Register();
            Assert.Equal(2, command.DetachedRibsCount); // the airway not on the route is not counted
            Assert.Empty(route.Ribs());

            Assert.True(IoC.UndoStack.Undo());
            Assert.Equal(0, command.DetachedRibsCount);
            Assert.True(route.Rib(painted.Id).HasColor);
            Assert.False(route.Rib(outlined.Id).HasColor);

            command.Execute();
            Assert.Equal(2, command.DetachedRibsCount);
            Assert.Empty(route.Ribs());
        }

        [Fact]
        public void CommandsWithNoAirwaySelectedDoNothingAndAreNotRegistered()
        {
            var route = Route();
            route.AddRib(Airway());
            IoC.Scene.AddSelectedObject(route);

            var attach = new AddRibsToSurveyRouteCommand(route);
            var detach = new RemoveRibsFromSurveyRouteCommand(route);
            attach.Execute().Register();
            detach.Execute().Register();

            Assert.False(attach.IsExecuted);
            Assert.False(detach.IsExecuted);
            Assert.Equal(0, attach.AttachedRibsCount + detach.DetachedRibsCount);
            Assert.Single(route.Ribs());
            Assert.Empty(IoC.UndoStack.Commands);
        }
    }
}
