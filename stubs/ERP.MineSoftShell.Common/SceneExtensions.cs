// Stand-in for the host shell's scene geometry extensions (another program), for this project's code to run.
using System;
using System.Linq;
using System.Windows;

namespace ERP.MineSoftShell.Common
{
    public static class SceneExtensions
    {
        public static double DistanceTo(this Point a, Point b)
        {
            return Geometry.Distance(a.X, a.Y, b.X, b.Y);
        }

        public static bool DistanceIsLessThan(this Point a, Point b, double distance)
        {
            return a.DistanceTo(b) < distance;
        }

        /// <summary>
        /// Length in space, elevations included.
        /// </summary>
        public static double RealLength(this IRibSegment segment)
        {
            var dz = segment.ToNode.Elevation - segment.FromNode.Elevation;
            var horizontal = Geometry.Distance(segment.FromNode.X, segment.FromNode.Y, segment.ToNode.X, segment.ToNode.Y);
            return Math.Sqrt(horizontal * horizontal + dz * dz);
        }

        public static double RealLength(this IRib rib)
        {
            return rib.Segments.Sum(s => s.RealLength());
        }

        /// <summary>
        /// The point halfway along the airway on the plan, where a search shows it.
        /// </summary>
        public static Point SearchableLocation(this IRib rib)
        {
            var remaining = rib.Segments.Sum(s => Geometry.Distance(s.FromNode.X, s.FromNode.Y, s.ToNode.X, s.ToNode.Y)) / 2;
            foreach (var segment in rib.Segments)
            {
                var length = Geometry.Distance(segment.FromNode.X, segment.FromNode.Y, segment.ToNode.X, segment.ToNode.Y);
                if (remaining <= length && length > 0)
                {
                    var t = remaining / length;
                    return new Point(segment.FromNode.X + (segment.ToNode.X - segment.FromNode.X) * t,
                        segment.FromNode.Y + (segment.ToNode.Y - segment.FromNode.Y) * t);
                }
                remaining -= length;
            }
            return rib.FromNode.Location;
        }
    }
}
