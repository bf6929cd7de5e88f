// Stand-in for Ninject (not served here): constructor arguments passed to Get<T>.
namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }
        object Value { get; }
    }

    public class ConstructorArgument : IParameter
    {
        public ConstructorArgument(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
