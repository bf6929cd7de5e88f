/*
 * Drags a survey route reference mark along the airways. While the mark is the only selection,
 * each pointer position snaps it to the nearest visible rib segment if the point is close enough.
 * Move saves the mark's segment and offset before the first step so Restore can return it there.
 * MoveNext repeats the snap for later positions, and Stop re-renders the mark's node.
 */
using System;
using System.Linq;
using System.Windows;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Scene.Handlers.Movement
{
    internal class SurveyRouteRefMarkMovementHandler : IVisualObjectMovementHandler
    {
        public double Priority => 7;

        public bool IsApplicable(IVisualObject visualObject, Point location)
        {
            if (!(visualObject is INodeRefMark refMark))
                return false;

            if (!refMark.Node.IsSurveyRouteOrCopy())
                return false;

            // Applies only when this mark is the last selected object and nothing else is
            // selected.
            return IoC.Scene.LastSelected == visualObject && IoC.Scene.SelectedObjects.Count() == 1;
        }

        public bool Move(IVisualObject visualObject, Vector vector, Point newLocation)
        {
            _refMark = visualObject as INodeRefMark ?? throw new ArgumentNullException(nameof(visualObject));

            if (_refMark == null)
                return false;

            _ribSegment = null;
            _initialSegment = _refMark.RibSegment;
            _initialOffset = _refMark.RibSegmentOffset;

            MoveNext(vector, newLocation);

            return true;
        }

        public void MoveNext(Vector vector, Point newLocation)
        {
            if (_refMark == null)
                return;

            if (_refMark.Layer.IsVisibleOnSchema == false)
                return;

            var (nearestSegment, distance) = FindClosestRibSegment(newLocation);

            // The snap threshold is half the rib's thickness plus MinFloatingDistance. For a
            // thickness of 6 the limit is 3 + 15 = 18, so a distance of 12 snaps and a distance of
            // 20 leaves the mark on its previous segment. A null segment means no rib was near the
            // point.
            if (nearestSegment != null && distance < nearestSegment.Rib.Thickness / 2 + MinFloatingDistance)
            {
                var segment = nearestSegment.Rib.ClosestSegment(newLocation, out var closestPoint);
                _ribSegment = segment;
                _refMark.RibSegment = segment;
                // The offset is the straight distance from the segment's FromNode location to the
                // projected point.
                _refMark.RibSegmentOffset = closestPoint.DistanceTo(segment.FromNode.Location);
                _ribSegment.AddNodeRefMark(_refMark);
            }
        }

        #region FindClosestRibSegment

        private const double MinFloatingDistance = 15.0; //расстояние в пикселах
        private INodeRefMark _refMark;
        private IRibSegment _ribSegment;
        private IRibSegment _initialSegment;
        private double      _initialOffset;


        private static (IRibSegment nearestSegment, double distance) FindClosestRibSegment(Point newLocation)
        {
            IRibSegment nearestSegment = null;
            var         minDistance   = double.MaxValue;
            // A 20 by 20 box centred on the point prefilters the ribs before the exact
            // closest-segment test; if no rib qualifies, the result is (null, double.MaxValue).
            var         nearRect      = new Rect(new Point(newLocation.X - 10, newLocation.Y - 10), new Point(newLocation.X + 10, newLocation.Y + 10));

            foreach (var rib in IoC.Scene.Ribs().Where(r => r.IsInside(nearRect)).ToList())
            {
                if (!rib.IsVisible)
                    continue;

                var candidateSegment = rib.ClosestSegment(newLocation, out var closestPoint);

                if (closestPoint.DistanceIsLessThan(newLocation, minDistance))
                {
                    minDistance   = closestPoint.DistanceTo(newLocation);
                    nearestSegment = candidateSegment;
                }
            }

            return (nearestSegment, minDistance);
        }

        #endregion

        public void Stop()
        {
            var refMark = _refMark;

            refMark?.Node.Render();
        }

        public void Restore()
        {
            if (_refMark == null)
                return;

            _refMark.RibSegment = _initialSegment;
            _refMark.RibSegmentOffset = _initialOffset;
            _refMark.RecalculateLocation();
        }

        public IVisualObjectMovementHandler CreateNew() => new SurveyRouteRefMarkMovementHandler();
    }
}
