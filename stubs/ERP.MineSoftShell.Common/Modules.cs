// Stand-in for the host shell's module loading and licence check (another program), for this project's code to run.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ninject;
using Ninject.Modules;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// A plug-in module: the host checks its licence, loads it (Load adds bindings to the kernel),
    /// then calls Initialize.
    /// </summary>
    public abstract class ModuleInfoBase : NinjectModule
    {
        public abstract Guid Id { get; }

        public abstract string DisplayName { get; }

        public abstract string GroupName { get; }

        /// <summary>
        /// The module's licence string, as the licence server issued it.
        /// </summary>
        public abstract string IsLicensedStr { get; }

        public virtual void Initialize()
        {
        }
    }

    public static class InteractionUtils
    {
        /// <summary>
        /// Lets through callers built against this host: the calling assembly must be the host or
        /// reference it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckCaller()
        {
            var host = typeof(InteractionUtils).Assembly;
            var caller = Assembly.GetCallingAssembly();
            var hostName = host.GetName().Name;
            if (caller != host && !caller.GetReferencedAssemblies().Any(a => a.Name == hostName))
                throw new InvalidOperationException($"{caller.GetName().Name} is not a module of this shell.");
        }

        /// <summary>
        /// Runs the module's registrations on the kernel.
        /// </summary>
        public static void Init(IKernel kernel, Action<IKernel> register)
        {
            register(kernel);
        }
    }

    /// <summary>
    /// The host's start of a module.
    /// </summary>
    public static class ModuleLoader
    {
        /// <summary>
        /// The licence string goes as it is to the licence server.
        /// </summary>
        public static bool IsLicensed(ModuleInfoBase module)
        {
            return new LicenseServer().IsLicensed(module.Id, module.IsLicensedStr);
        }

        /// <summary>
        /// Loads and initializes a licensed module into IoC.Default and returns true; an
        /// unlicensed one is not loaded.
        /// </summary>
        public static bool Start(ModuleInfoBase module)
        {
            if (!IsLicensed(module))
                return false;
            IoC.Default.Load(module);
            module.Initialize();
            IoC.Scene.LoadDisplayModes();
            return true;
        }
    }

    /// <summary>
    /// Stand-in for the licence server (another program). It decodes nothing and grants no licence.
    /// </summary>
    public class LicenseServer
    {
        public bool IsLicensed(Guid moduleId, string licensedStr)
        {
            return false;
        }
    }
}
