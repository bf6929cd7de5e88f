/*
 * Drives the survey-route commands the way the shell does. Selection is placed on the shared
 * scene, a command is executed and registered on the undo stack, and then undo and re-execution
 * are checked against each route's links and colour. A route's link to an airway is either
 * coloured, on the route that paints the airway, or an outline, and these tests follow where the
 * colour goes. The shell-command tests also check the shared CanExecute rule and the selection
 * algorithm's hover, highlight and finish behaviour.
 */
using System.Linq;
using System.Reflection;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Algorithms;
using SurveyRoutes.Scene.Commands.Add;
using SurveyRoutes.Scene.Commands.Remove;
using SurveyRoutes.Shell_Commands;
using Xunit;

namespace Tests.SurveyRoutes
{
    // Attach, detach and copy commands with undo, the shell commands and the airway selection algorithm.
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
            // Execute returns the command, and Register puts it on the undo stack so that
            // IoC.UndoStack.Undo can reverse it.
            command.Execute().Register();
            Assert.Equal(1, command.AttachedRibsCount); // the airway already on the route is left as it is
            // Attaching moves the colour: the route's new link is coloured and the painter's link
            // becomes an outline.
            Assert.True(route.Rib(taken.Id).HasColor);
            Assert.False(painter.Rib(taken.Id).HasColor);
            Assert.Same(route, taken.PaintingSurveyRoute());

            Assert.True(IoC.UndoStack.Undo());
            Assert.Equal(0, command.AttachedRibsCount);
            Assert.Null(route.Rib(taken.Id));
            // The link that existed before the command stays, and it is still an outline.
            Assert.False(route.Rib(linked.Id).HasColor);
            Assert.True(painter.Rib(taken.Id).HasColor);
            Assert.Same(painter, taken.PaintingSurveyRoute());

            // Executing again after undo redoes the attach without registering anew.
            command.Execute();
            Assert.Equal(1, command.AttachedRibsCount);
            Assert.True(route.Rib(taken.Id).HasColor);
        }

        [Fact]
        public void UndoOfAttachGivesTheColourBackToItsPainterAndLeavesAnOutlineLinkUncoloured()
        {
            var route = Route();
            var painter = Route();
            var outliner = Route();
            var rib = Airway();
            painter.AddRib(rib);
            outliner.AddRib(rib, false); // the last link, though only an outline
            IoC.Scene.AddSelectedObject(rib);

            var command = new AddRibsToSurveyRouteCommand(route);
            command.Execute();
            Assert.False(painter.Rib(rib.Id).HasColor);
            // Undo hands the colour back to the route that painted the airway before, not to the
            // route linked last.
            command.Undo();
            Assert.True(painter.Rib(rib.Id).HasColor);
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

            // The command is built with a copy, yet the links are removed from the copy's main
            // route.
            var command = new RemoveRibsFromSurveyRouteCommand(Copy(route));
            command.Execute().Register();
            Assert.Equal(2, command.DetachedRibsCount); // the airway not on the route is not counted
            Assert.Empty(route.Ribs());

            Assert.True(IoC.UndoStack.Undo());
            Assert.Equal(0, command.DetachedRibsCount);
            // Undo restores each link with its own earlier colour state.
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
            // Only the route itself is selected, so there is no airway to attach or detach.
            IoC.Scene.AddSelectedObject(route);

            var attach = new AddRibsToSurveyRouteCommand(route);
            var detach = new RemoveRibsFromSurveyRouteCommand(route);
            attach.Execute().Register();
            detach.Execute().Register();

            Assert.False(attach.IsExecuted);
            Assert.False(detach.IsExecuted);
            Assert.Equal(0, attach.AttachedRibsCount + detach.DetachedRibsCount);
            Assert.Single(route.Ribs());
            // Register adds nothing for a command that did not execute.
            Assert.Empty(IoC.UndoStack.Commands);
        }

        [Fact]
        public void UndoOfACopysCreationTakesTheCopyOutOfTheScene()
        {
            var route = Route();
            var copy = Copy(route);

            // the shell command adds the copy to the scene, then registers the command as executed
            var command = new AddSurveyRouteCopyCommand(copy);
            command.Register();
            Assert.Same(command, Assert.Single(IoC.UndoStack.Commands));

            Assert.True(IoC.UndoStack.Undo());
            Assert.False(IoC.Scene.Contains(copy));
            Assert.Empty(route.Copies());
        }

        [Fact]
        public void SelectRouteAirwaysRunsTheAlgorithmOnTheLastSelectedRoutesMain()
        {
            var route = Route();
            var copy = Copy(route);
            // The three airways lie 50 units apart along y, so the mouse positions below each pick
            // exactly one of them.
            var painted = Airway((0, 0, 0), (10, 0, 0));
            var outlined = Airway((0, 50, 0), (10, 50, 0));
            var free = Airway((0, 100, 0), (10, 100, 0));
            route.AddRib(painted);
            route.AddRib(outlined, false);
            var command = new SelectSurveyRouteRibsShellCommand();
            // These three shell commands are enabled when a copy is the last selected object and
            // disabled when an airway is.
            var sameRule = new ShellCommandBase[] { command, new RemoveSurveyRouteShellCommand(), new CreateSurveyRouteCopyShellCommand() };

            IoC.Scene.AddSelectedObject(copy, free);
            Assert.All(sameRule, c => Assert.False(c.CanExecute(null))); // an airway was selected last
            IoC.Scene.RemoveSelectedObject(free);
            Assert.All(sameRule, c => Assert.True(c.CanExecute(null)));

            // With a copy selected, the algorithm runs on its main route, and all of that route's
            // painted and outlined airways are highlighted.
            command.Execute(null);
            var algorithm = Assert.IsType<SelectSurveyRouteRibsAlgorithm>(IoC.Algorithm.Current);
            Assert.Same(route, algorithm.SurveyRoute);
            Assert.True(painted.IsHighlighted && outlined.IsHighlighted);
            Assert.False(free.IsHighlighted);
            Assert.Same(command, IoC.Shell.LastRepeatableCommand);
            // Route colour is used unless Shift is held.
            Assert.True(algorithm.UseSurveyRouteColor);
            IoC.Navigator.ShiftIsPressed = true;
            Assert.False(algorithm.UseSurveyRouteColor);

            // The hovered airway is the one nearest the cursor: at y=1 that is the painted airway
            // at y=0, at y=101 the free airway at y=100, and moving on clears the previous hover.
            algorithm.OnMouseMove(new AlgorithmMouseEventArgs(5, 1, false));
            Assert.True(painted.IsSelected);
            algorithm.OnMouseMove(new AlgorithmMouseEventArgs(5, 101, false));
            Assert.False(painted.IsSelected);
            Assert.True(free.IsSelected);

            algorithm.Finish(); // the hovered airway and the route's airways lose their marks
            Assert.False(free.IsSelected || painted.IsHighlighted || outlined.IsHighlighted);
            Assert.Null(IoC.Algorithm.Current);

            // ended by the host for another algorithm, that one takes the scene over
            IoC.Algorithm.Current = algorithm = new SelectSurveyRouteRibsAlgorithm(route);
            var next = new SelectNodeAlgorithm();
            // FinishOrCancel is private and is reached by reflection; given another algorithm, it
            // makes that one current instead of clearing the current algorithm.
            typeof(SelectSurveyRouteRibsAlgorithm).GetMethod("FinishOrCancel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(algorithm, new object[] { next });
            Assert.Same(next, IoC.Algorithm.Current);
        }

        [Fact]
        public void UndoWhileSelectingARoutesAirwaysGivesBackTheirHighlight()
        {
            var route = Route();
            var attached = Airway();
            var detached = Airway();
            route.AddRib(detached);
            IoC.Algorithm.Current = new SelectSurveyRouteRibsAlgorithm(route);

            // what a click does: a free airway is highlighted and attached, an attached one loses both
            attached.IsHighlighted = true;
            new AddSurveyRouteRibCommand(route, attached).Execute().Register();
            detached.IsHighlighted = false;
            new RemoveSurveyRouteRibCommand(route, detached.Id).Execute().Register();

            // Undo runs last-in first-out: the removal is reversed first, then the attach.
            IoC.UndoStack.Undo();
            IoC.UndoStack.Undo();
            // With the selection algorithm current, undo restores each airway's highlight to match
            // whether the airway is on the route.
            Assert.True(detached.IsHighlighted);
            Assert.False(attached.IsHighlighted);
            Assert.Equal(detached.Id, Assert.Single(route.Ribs()).RibId);
        }

        [Fact]
        public void AddAirwaysToRoutePicksARouteNodeAndAttachesTheAirwaysSelectedBefore()
        {
            var route = Route();
            var copy = Copy(route);
            // The copy sits 5 units from the click at (100,100); the plain node is exactly on the
            // click point but is not a route.
            copy.X = 105;
            copy.Y = 100;
            var other = new Node(1) { X = 100, Y = 100 }; // nearer the click, but not a route
            IoC.Scene.AddVisualObject(other);
            var first = Airway((0, 0, 0), (10, 0, 0));
            var second = Airway((0, 50, 0), (10, 50, 0));
            var command = new SelectSurveyRouteForRibsShellCommand();

            IoC.Scene.AddSelectedObject(copy);
            // Disabled with only a copy selected; airways must be selected for the command to run.
            Assert.False(command.CanExecute(null));
            IoC.Scene.AddSelectedObject(first, second);
            Assert.True(command.CanExecute(null));

            command.Execute(null);
            IoC.Scene.ClearSelection(); // picking the route changes the selection
            // Clicking picks the nearest route node, the copy, and attaches both airways,
            // coloured, to its main route as one undoable command.
            Assert.IsType<SelectNodeAlgorithm>(IoC.Algorithm.Current).OnMouseDown(new AlgorithmMouseEventArgs(100, 100, true));
            Assert.Equal(new[] { (first.Id, true), (second.Id, true) }, route.Ribs().Select(l => (l.RibId, l.HasColor)));
            Assert.Single(IoC.UndoStack.Commands);

            // One undo detaches both airways.
            Assert.True(IoC.UndoStack.Undo());
            Assert.Empty(route.Ribs());
        }
    }
}
