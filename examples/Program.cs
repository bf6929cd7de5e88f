/*
 * Picks an example by the first argument and returns its exit code; each Run gets the full args,
 * so its own parameters start at args[1].
 */
using System;

namespace Examples
{
    // Runs one example: dotnet run --project examples -- <name> [args]
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the empty name falls to default, which prints usage and returns 2.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "licensing":
                    return LicensingExample.Run(args);
                case "http":
                    return HttpExample.Run(args);
                case "tilt":
                    return TiltExample.Run(args);
                case "module":
                    return ModuleExample.Run(args);
                default:
                    Console.Error.WriteLine("usage: <licensing KEY | http URL | tilt x1 y1 z1 x2 y2 z2 | module>");
                    return 2;
            }
        }
    }
}
