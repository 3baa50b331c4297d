/*
 * Maps each type to a factory and builds objects by reflection. Register stores a factory that
 * makes a new object on each resolve, RegisterSingle one that makes it on first resolve and then
 * returns it, and RegisterCollection appends factories to a list for the type. Resolve checks
 * plain registrations, then collections, then IEnumerable<T> requests, and then builds any
 * concrete class; Create resolves each constructor argument through Resolve, so whole object
 * graphs are built recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppDomain = App.Platform.Forms.AppDomain;

namespace App.Platform.Ioc.SimpleDI
{
    /// <summary>
    /// Container whose last registration of a type wins; collections keep every implementation
    /// registered for them. Types are built through their public constructor with the most
    /// parameters, each parameter resolved from the container.
    /// </summary>
    public class SimpleContainer : IDependencyContainer, IResolver
    {
        /// <summary>
        /// One factory per type; registering the same type again overwrites it.
        /// </summary>
        private readonly Dictionary<Type, Func<object>> _registrations = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, List<Func<object>>> _collections = new Dictionary<Type, List<Func<object>>>();

        public AppDomain AppDomain { get; set; }

        public SimpleContainer()
        {
            // Registered under both the interface and the concrete type, so either one can be
            // injected.
            RegisterSingle<IDependencyContainer>(this);
            RegisterSingle(this);
        }

        public IResolver GetResolver() => this;

        public IDependencyContainer Register(Type type) => Register(type, type);

        public IDependencyContainer Register<T>(T instance) where T : class
        {
            // Keyed by the static type T, not the instance's runtime type.
            _registrations[typeof(T)] = () => instance;
            return this;
        }

        public IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T => Register(typeof(T), typeof(TImpl));

        public IDependencyContainer Register(Type type, Type impl)
        {
            _registrations[type] = () => Create(impl);
            return this;
        }

        public IDependencyContainer RegisterSingle(Type type) => RegisterSingle(type, type);

        /// <summary>
        /// Same as Register with an instance: the one object is returned every time.
        /// </summary>
        public IDependencyContainer RegisterSingle<T>(T instance) where T : class => Register(instance);

        public IDependencyContainer RegisterSingle<T, TImpl>() where T : class where TImpl : class, T => RegisterSingle(typeof(T), typeof(TImpl));

        public IDependencyContainer RegisterSingle(Type type, Type impl)
        {
            _registrations[type] = Single(impl);
            return this;
        }

        public IDependencyContainer RegisterCollection<T, TImpl>() where T : class where TImpl : class, T
        {
            if (!_collections.TryGetValue(typeof(T), out var list))
                _collections[typeof(T)] = list = new List<Func<object>>();
            list.Add(() => Create(typeof(TImpl)));
            return this;
        }

        /// <summary>
        /// Registers every [Provides] class of the application's assemblies.
        /// </summary>
        public void AutoregisterImplementations()
        {
            // Needs AppDomain to be set first. When several [Provides] classes name the same
            // service, each overwrites the last, so the type enumerated last wins.
            foreach (var type in AppDomain.AppAssemblies.SelectMany(a => a.GetTypes()))
            {
                foreach (var provides in type.GetCustomAttributes<ProvidesAttribute>(false))
                {
                    if (provides.Singleton)
                        RegisterSingle(provides.Service, type);
                    else
                        Register(provides.Service, type);
                }
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>
        /// An unregistered class is built on the spot; a collection resolves every implementation.
        /// </summary>
        public object Resolve(Type type)
        {
            if (_registrations.TryGetValue(type, out var factory))
                return factory();

            // When a type has only a collection, every factory in it runs and the first result is
            // returned.
            if (_collections.ContainsKey(type))
                return ResolveAll(type).First();

            // Example: a constructor taking IEnumerable<ILoggingService> with no direct
            // registration gets an ILoggingService[] holding one object per collection entry, or
            // an empty array if nothing is registered.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var items = ResolveAll(itemType).ToList();
                var array = Array.CreateInstance(itemType, items.Count);
                for (var i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                return array;
            }

            // Unregistered concrete classes are built directly; interfaces and abstract types
            // reach the throw.
            if (type.IsClass && !type.IsAbstract)
                return Create(type);

            throw new InvalidOperationException($"Type {type.FullName} is not registered.");
        }

        public IEnumerable<T> ResolveAll<T>() where T : class => ResolveAll(typeof(T)).Cast<T>();

        public IEnumerable<object> ResolveAll(Type type)
        {
            if (_collections.TryGetValue(type, out var list))
                return list.Select(f => f()).ToList();

            if (_registrations.TryGetValue(type, out var factory))
                return new[] { factory() };

            return Enumerable.Empty<object>();
        }

        public bool IsRegistered(Type type) => _registrations.ContainsKey(type) || _collections.ContainsKey(type);

        public bool IsRegistered<T>() where T : class => IsRegistered(typeof(T));

        private Func<object> Single(Type impl)
        {
            object instance = null;
            var gate = new object();
            return () =>
            {
                // The lock stops two threads from both creating the instance; if Create throws,
                // instance stays null and the next call tries again.
                lock (gate)
                {
                    return instance ??= Create(impl);
                }
            };
        }

        private object Create(Type impl)
        {
            // Picks the public constructor with the most parameters: with a parameterless and a
            // two-parameter constructor, the two-parameter one is used and each of its arguments
            // is resolved in turn.
            var constructor = impl.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();

            if (constructor == null)
                return Activator.CreateInstance(impl);

            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
