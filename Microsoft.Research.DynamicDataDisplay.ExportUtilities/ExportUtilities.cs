/*
 * Computes a branch's tilt angle in degrees from the elevation drop between its first and last
 * nodes and its real length.
 */
using System;
using ClosedXML.Excel;
using ERP.MineSoftShell.Common;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class ExportUtilities
    {
        /// <summary>
        /// 计算分支倾角。
        /// </summary>
        /// <param name="rib">分支，支持项目中的具体实现</param>
        /// <returns>倾角（°）</returns>
        public static double CalculateTiltAngle(IRib rib)
        {
            if (rib == null)
            {
                return 0;
            }

            double fromElevation = rib.FirstSegment.FromNode.Elevation;
            double toElevation = rib.LastSegment.ToNode.Elevation;
            double length = rib.RealLength();

            // A length below 0.00001 returns 0 rather than dividing by it.
            if (!(Math.Abs(length) < 0.00001))
            {
                // Elevations 10 and 5 with length 10 give asin(0.5), which is 30 degrees.
                return Math.Asin(Math.Abs(fromElevation - toElevation) / length) * 180 / Math.PI;
            }
            else
            {
                return 0;
            }
        }
    }
}
