/*
 * Parses six invariant-culture numbers after the example name into two end nodes, builds an airway
 * between them, and prints its real length and tilt angle to three decimals.
 */
using System;
using System.Globalization;
using System.Linq;
using ERP.MineSoftShell.Common;
using Microsoft.Research.DynamicDataDisplay;

namespace Examples
{
    // An airway between two end points (x y z each) on the host stand-in, and its tilt angle.
    public static class TiltExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 7)
            {
                Console.Error.WriteLine("usage: tilt x1 y1 z1 x2 y2 z2");
                return 2;
            }
            // Take(6) ignores any extra arguments; a non-numeric one makes double.Parse throw
            // FormatException, uncaught here.
            var v = args.Skip(1).Take(6).Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
            var rib = new Rib(new RibEndNode(v[0], v[1], v[2]), new RibEndNode(v[3], v[4], v[5]));
            Console.WriteLine($"real length {rib.RealLength().ToString("0.###", CultureInfo.InvariantCulture)} m, " +
                $"tilt angle {ExportUtilities.CalculateTiltAngle(rib).ToString("0.###", CultureInfo.InvariantCulture)} degrees");
            return 0;
        }
    }
}
