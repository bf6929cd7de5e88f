using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes;

namespace Examples
{
    // The host's start of the survey routes module on the host stand-in: the licence check, then load and initialize.
    public static class ModuleExample
    {
        public static int Run(string[] args)
        {
            var module = new SurveyRoutesModule();
            Console.WriteLine($"module {module.Id}: {module.DisplayName}");
            // The licence server stand-in refuses, so the host neither loads nor initializes the module.
            Console.WriteLine(ModuleLoader.Start(module) ? "licence: granted; module loaded and initialized" : "licence: refused by the licence server; module not loaded");
            return 0;
        }
    }
}
