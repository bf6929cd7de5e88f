/*
 * Holds one node's north-east coordinates and elevation for editing in display units. Each getter
 * derives its value from Node.Location and Node.Elevation and converts it with ElevationQuantity
 * for display. Each setter converts the new value back, re-reads the other two, computes a screen
 * point with IoC.Geolocation.ScreenXY, writes Location and the changed coordinate to the node, and
 * re-renders it. UpdateCoordinate pushes all three values through their setters and then refreshes
 * the layout.
 */
using System.Windows;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.UI.Coordinates
{
    public class SurveyRouteCoordinatesPropsVM : ViewModelBase
    {
        private readonly SurveyRouteCoordinatesProps _layout;
        /// <summary>
        /// Set only after Node is stored. The StartNodeZ setter does nothing while this is false.
        /// </summary>
        private readonly bool _isCreated;

        public INode Node {get; private set;}

        public SurveyRouteCoordinatesPropsVM(INode node, SurveyRouteCoordinatesProps layout)
        {
            // For a node that is not selected the constructor stops here, so Node and _layout stay
            // null and _isCreated stays false.
            if (!node.IsSelected) return;

            Node = node ?? throw new System.ArgumentNullException(nameof(node));
            _layout = layout;
            _isCreated = true;

            // Writes the current elevation, as a display value, back through the setter, which
            // recomputes Location and re-renders the node.
            StartNodeZ = StartNodeZ;
        }

        /// <summary>
        /// X and Y also use ElevationQuantity's unit and decimal places, matching the conversions
        /// in the setters.
        /// </summary>
        public string CoordinatesUnit => IoC.UnitStr(ElevationQuantity.IdValue);
        public int CoordinatesDigitsAfterComma => IoC.DigitsAfterComma(ElevationQuantity.IdValue);
        public AddRibModes CurrentMode => RibOptions.Default.AddRibMode;

        public double StartNodeX
        {
            get
            {
                // The screen location plus the elevation map to a north-east point, and its X is
                // the value shown.
                var northEastCoordinate = IoC.Geolocation.NorthEast(Node.Location, Node.Elevation);
                var northEastHorizontalCoordinate = northEastCoordinate.X;

                return IoC.UnitDisplayValue(ElevationQuantity.IdValue, northEastHorizontalCoordinate, true).Value;
            }
            set
            {
                // The other two values are read through their getters before Location changes.
                // Those getters derive from Location, so reading them afterwards would reflect the
                // new position.
                var startNodeNewX = IoC.UnitInternalValue(ElevationQuantity.IdValue, value, true).Value;
                var startNodeCurrentY = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeY, true).Value;
                var startElevationZ = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeZ, true).Value;

                // For example, entering 120 while Y shows 45 and Z shows -300 places the node at
                // ScreenXY of (120, 45) and -300, each first converted to internal units.
                var screenCoordinate = IoC.Geolocation.ScreenXY(new Point(startNodeNewX, startNodeCurrentY), startElevationZ);
                Node.Location = screenCoordinate;
                Node.X = startNodeNewX;
                Node.Render(false);

                RaisePropertyChanged(nameof(StartNodeX));
            }
        }

        public double StartNodeY
        {
            get
            {
                var northEastCoordinate = IoC.Geolocation.NorthEast(Node.Location, Node.Elevation);
                var northEastVerticalCoordinate = northEastCoordinate.Y;

                return IoC.UnitDisplayValue(ElevationQuantity.IdValue, northEastVerticalCoordinate, true).Value;
            }
            set
            {
                var startNodeCurrentX = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeX, true).Value;
                var startNodeNewY = IoC.UnitInternalValue(ElevationQuantity.IdValue, value, true).Value;
                var startElevationZ = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeZ, true).Value;

                var screenCoordinate = IoC.Geolocation.ScreenXY(new Point(startNodeCurrentX, startNodeNewY), startElevationZ);
                Node.Location = screenCoordinate;
                Node.Y = startNodeNewY;
                Node.Render(false);

                RaisePropertyChanged(nameof(StartNodeY));
            }
        }

        public double StartNodeZ
        {
            get
            {
                var startElevationZ = Node.Elevation;

                return IoC.UnitDisplayValue(ElevationQuantity.IdValue, startElevationZ, true).Value;
            }
            set
            {
                if (!_isCreated) return;

                var startElevationNewZ = IoC.UnitInternalValue(ElevationQuantity.IdValue, value, true).Value;
                var startNodeCurrentX = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeX, true).Value;
                var startNodeCurrentY = IoC.UnitInternalValue(ElevationQuantity.IdValue, StartNodeY, true).Value;

                // The screen point depends on elevation too, so changing only Z still moves
                // Location.
                var screenCoordinate = IoC.Geolocation.ScreenXY(new Point(startNodeCurrentX, startNodeCurrentY), startElevationNewZ);
                Node.Location = screenCoordinate;
                // Elevation is written only after X and Y were read, so those reads used the old
                // elevation.
                Node.Elevation = startElevationNewZ;
                Node.Render(false);

                RaisePropertyChanged(nameof(StartNodeZ));
            }
        }

        public void UpdateCoordinate()
        {
            // The getters give display values, which is what the setters take.
            StartNodeX = StartNodeX;
            StartNodeY = StartNodeY;
            StartNodeZ = StartNodeZ;

            // _layout is the panel passed to the constructor; its WPF layout pass runs after the
            // three re-renders.
            _layout.UpdateLayout();
        }
    }
}
