// Stand-in for Ninject (not served here): a module that adds its bindings to a kernel.
namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        /// <summary>
        /// Set by IKernel.Load before Load runs.
        /// </summary>
        public IKernel Kernel { get; internal set; }

        public abstract void Load();
    }
}
