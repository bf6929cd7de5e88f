using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes;

namespace Examples
{
    // 004 (S1): the host's start of the module on the host stand-in: construct, load into the kernel, check the licence.
    public static class ModuleExample
    {
        public static int Run(string[] args)
        {
            var module = new SurveyRoutesModule();
            IoC.Default.Load(module);
            Console.WriteLine($"module {module.Id}: {module.DisplayName}");
            // The host initializes only a licensed module; the licence server stand-in refuses, so this stops here.
            Console.WriteLine(ModuleLoader.IsLicensed(module) ? "licence: granted" : "licence: refused by the licence server; module not initialized");
            return 0;
        }
    }
}
