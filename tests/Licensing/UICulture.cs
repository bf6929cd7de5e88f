using System.Globalization;
using System.Runtime.CompilerServices;

namespace Tests.Licensing
{
    internal static class UICulture
    {
        // A Windows client always has a named UI culture, which the request readers require (machineUICulture);
        // LANG=C gives the unnamed invariant one, so the test process takes en-US then.
        [ModuleInitializer]
        internal static void Name()
        {
            if (CultureInfo.CurrentUICulture.Name == "")
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
        }
    }
}
