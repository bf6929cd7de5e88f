// Stand-in for Ninject (not served here): the fluent binding syntax.
namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax<T> To<TImplementation>() where TImplementation : T;
        IBindingInSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T;
    }

    public interface IBindingInSyntax<T>
    {
        IBindingInSyntax<T> InSingletonScope();
        IBindingInSyntax<T> InTransientScope();
    }
}
