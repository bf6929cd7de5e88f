/*
 * Checks the tilt angle, in degrees, computed from an airway's two end nodes, and the zero result
 * for a null or zero-length airway.
 */
using System;
using ERP.MineSoftShell.Common;
using Microsoft.Research.DynamicDataDisplay;
using Xunit;

namespace Tests.DynamicDataDisplay
{
    public class TiltAngleTests
    {
        [Fact]
        public void RiseOverRealLengthGivesTiltAngle()
        {
            // 5 m rise over 10 m real length: the horizontal run is sqrt(75).
            var rib = new Rib(new RibEndNode(0, 0, 0), new RibEndNode(Math.Sqrt(75), 0, 5));
            // sin 30° = 5/10; precision 6 allows for the rounding that sqrt(75) brings in.
            Assert.Equal(30, ExportUtilities.CalculateTiltAngle(rib), 6);
        }

        [Fact]
        public void NullOrZeroLengthAirwayGivesZero()
        {
            Assert.Equal(0, ExportUtilities.CalculateTiltAngle(null));
            Assert.Equal(0, ExportUtilities.CalculateTiltAngle(new Rib(new RibEndNode(1, 2, 3), new RibEndNode(1, 2, 3))));
        }
    }
}
