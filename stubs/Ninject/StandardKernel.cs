// Stand-in for Ninject (not served here): a small kernel with the members the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel
    {
        IBindingToSyntax<T> Bind<T>();
        T Get<T>(params IParameter[] parameters);
        IEnumerable<T> GetAll<T>();
        void Load(NinjectModule module);
    }

    /// <summary>
    /// Bindings are kept in the order they were made. The default scope is transient; a singleton
    /// binding keeps the first instance it creates.
    /// </summary>
    public class StandardKernel : IKernel
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            _bindings.Add(binding);
            return new BindingSyntax<T>(binding);
        }

        /// <summary>
        /// One binding is resolved; an unbound concrete class is built directly. No binding, or
        /// more than one, throws.
        /// </summary>
        public T Get<T>(params IParameter[] parameters)
        {
            return (T)Resolve(typeof(T), parameters);
        }

        public IEnumerable<T> GetAll<T>()
        {
            // Every instance is created at once into a list, while Ninject's GetAll creates them
            // lazily, one at a time, as the result is enumerated.
            return BindingsOf(typeof(T)).Select(b => (T)Activate(b, new IParameter[0])).ToList();
        }

        public void Load(NinjectModule module)
        {
            // Nothing checks for a module of the same name already loaded, which Ninject refuses
            // by throwing.
            module.Kernel = this;
            module.Load();
        }

        private List<Binding> BindingsOf(Type service)
        {
            return _bindings.Where(b => b.Service == service).ToList();
        }

        private object Resolve(Type service, IParameter[] parameters)
        {
            if (service == typeof(IKernel))
                return this;
            var bindings = BindingsOf(service);
            // Ninject throws an ActivationException both when more than one binding matches and
            // when none does; this stub throws InvalidOperationException in both cases.
            if (bindings.Count > 1)
                throw new InvalidOperationException($"More than one binding of {service} to choose from.");
            if (bindings.Count == 1)
                return Activate(bindings[0], parameters);
            if (IsSelfBindable(service))
                return Create(service, parameters);
            throw new InvalidOperationException($"No binding of {service}.");
        }

        private object Activate(Binding binding, IParameter[] parameters)
        {
            if (binding.HasConstant)
                return binding.Constant;
            if (binding.Singleton && binding.Instance != null)
                return binding.Instance;
            var instance = Create(binding.Implementation, parameters);
            if (binding.Singleton)
                binding.Instance = instance;
            return instance;
        }

        /// <summary>
        /// Of the constructors whose every parameter is named by a ConstructorArgument, bound, a
        /// concrete class or optional, the one matching the most arguments wins, then the longest.
        /// </summary>
        private object Create(Type type, IParameter[] parameters)
        {
            var arguments = parameters.OfType<ConstructorArgument>().ToList();
            ConstructorInfo best = null;
            int bestMatches = -1;
            int bestLength = -1;
            foreach (var constructor in type.GetConstructors())
            {
                var constructorParameters = constructor.GetParameters();
                if (!constructorParameters.All(p => arguments.Any(a => a.Name == p.Name) || CanResolve(p.ParameterType) || p.HasDefaultValue))
                    continue;
                int matches = constructorParameters.Count(p => arguments.Any(a => a.Name == p.Name));
                if (matches > bestMatches || (matches == bestMatches && constructorParameters.Length > bestLength))
                {
                    best = constructor;
                    bestMatches = matches;
                    bestLength = constructorParameters.Length;
                }
            }
            if (best == null)
                throw new InvalidOperationException($"No constructor of {type} can be called.");

            var values = best.GetParameters().Select(p =>
            {
                var argument = arguments.FirstOrDefault(a => a.Name == p.Name);
                if (argument != null)
                    return argument.Value;
                if (CanResolve(p.ParameterType))
                    return Resolve(p.ParameterType, new IParameter[0]);
                return p.DefaultValue;
            }).ToArray();
            return best.Invoke(values);
        }

        private bool CanResolve(Type type)
        {
            return type == typeof(IKernel) || _bindings.Any(b => b.Service == type) || IsSelfBindable(type);
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private class Binding
        {
            public Binding(Type service)
            {
                Service = service;
                Implementation = service;
            }

            public Type Service { get; }
            public Type Implementation { get; set; }
            public bool HasConstant { get; set; }
            public object Constant { get; set; }
            public bool Singleton { get; set; }
            public object Instance { get; set; }
        }

        private class BindingSyntax<T> : IBindingToSyntax<T>, IBindingInSyntax<T>
        {
            private readonly Binding _binding;

            public BindingSyntax(Binding binding)
            {
                _binding = binding;
            }

            public IBindingInSyntax<T> To<TImplementation>() where TImplementation : T
            {
                _binding.Implementation = typeof(TImplementation);
                return this;
            }

            public IBindingInSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T
            {
                _binding.HasConstant = true;
                _binding.Constant = value;
                return this;
            }

            public IBindingInSyntax<T> InSingletonScope()
            {
                _binding.Singleton = true;
                return this;
            }

            public IBindingInSyntax<T> InTransientScope()
            {
                _binding.Singleton = false;
                return this;
            }
        }
    }
}
