// Stands in for MvvmCross: the IoC container. Registers singletons (ready or lazily built), types
// built anew on each resolve, open generic types, and builds types by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Exceptions;

namespace MvvmCross.IoC
{
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private static readonly object InstanceLock = new object();

        [ThreadStatic]
        private static HashSet<Type> typesUnderConstruction;

        private readonly object syncRoot = new object();
        private readonly Dictionary<Type, Func<object>> resolvers = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, Type> openGenericTypes = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, List<Action>> registrationCallbacks = new Dictionary<Type, List<Action>>();

        /// <summary>The container resolves itself as IMvxIoCProvider, for constructors that take it.</summary>
        public MvxIoCContainer()
        {
            RegisterSingleton<IMvxIoCProvider>(this);
        }

        public static MvxIoCContainer Instance { get; private set; }

        /// <summary>Creates the shared container once; later calls return the same one.</summary>
        public static MvxIoCContainer Initialize()
        {
            lock (InstanceLock)
            {
                return Instance ?? (Instance = new MvxIoCContainer());
            }
        }

        /// <summary>Drops the shared container, so the next setup starts from an empty one.</summary>
        public static void Reset()
        {
            lock (InstanceLock)
            {
                Instance = null;
            }
        }

        /// <summary>Wraps a factory so that it runs once, on first call; a failed run is tried again next time.</summary>
        internal static Func<object> CreateOnce(Func<object> factory)
        {
            var gate = new object();
            var created = false;
            object instance = null;
            return () =>
            {
                lock (gate)
                {
                    if (!created)
                    {
                        instance = factory();
                        created = true;
                    }
                    return instance;
                }
            };
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type) => TryGetResolver(type, out _);

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryGetResolver(type, out var resolver))
            {
                // This stub throws a plain MvxException here and in IoCConstruct, whereas
                // MvvmCross throws its subclass MvxIoCResolveException, so a catch for
                // MvxException behaves the same in both, but a catch for the subclass catches
                // nothing from this stub.
                throw new MvxException("Failed to resolve type {0}", type.FullName);
            }
            return resolver();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var instance);
            resolved = instance as T;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            if (!TryGetResolver(type, out var resolver))
            {
                resolved = null;
                return false;
            }
            resolved = resolver();
            return true;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Builds the type through the public constructor with the most parameters that can all be
        /// resolved (or have defaults), resolving each parameter from the container.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .ToList();
            if (constructors.Count == 0)
            {
                throw new MvxException("No public constructor on type {0}", type.FullName);
            }

            var constructor = constructors.FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType)))
                              ?? constructors[0];

            var underConstruction = typesUnderConstruction ?? (typesUnderConstruction = new HashSet<Type>());
            if (!underConstruction.Add(type))
            {
                throw new MvxException("Circular dependency while constructing type {0}", type.FullName);
            }

            try
            {
                var arguments = constructor.GetParameters().Select(p => ResolveParameter(type, p)).ToArray();
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException.MvxWrap("Failed to construct type {0}", type.FullName);
            }
            finally
            {
                underConstruction.Remove(type);
            }
        }

        public void RegisterSingleton<TInterface>(TInterface implementation) where TInterface : class
            => RegisterSingleton(typeof(TInterface), (object)implementation);

        public void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class
            => RegisterSingleton(typeof(TInterface), () => (object)factory());

        public void RegisterSingleton(Type serviceType, object implementation)
            => Register(serviceType, () => implementation);

        public void RegisterSingleton(Type serviceType, Func<object> factory)
            => Register(serviceType, CreateOnce(factory));

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType<TInterface>(Func<TInterface> factory) where TInterface : class
            => RegisterType(typeof(TInterface), () => (object)factory());

        /// <summary>A new instance of the implementation on each resolve; an open generic type maps its closed forms.</summary>
        public void RegisterType(Type serviceType, Type implementationType)
        {
            if (serviceType.IsGenericTypeDefinition)
            {
                lock (syncRoot)
                {
                    openGenericTypes[serviceType] = implementationType;
                }
                return;
            }
            Register(serviceType, () => IoCConstruct(implementationType));
        }

        public void RegisterType(Type serviceType, Func<object> factory) => Register(serviceType, factory);

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => LazyConstructAndRegisterSingleton(typeof(TInterface), typeof(TType));

        public void LazyConstructAndRegisterSingleton(Type serviceType, Type implementationType)
            => RegisterSingleton(serviceType, () => IoCConstruct(implementationType));

        /// <summary>Runs the action with the resolved instance now if the type is registered, else once it is.</summary>
        public void CallbackWhenRegistered<T>(Action<T> action) where T : class
            => CallbackWhenRegistered(typeof(T), () => action(Resolve<T>()));

        public void CallbackWhenRegistered(Type type, Action action)
        {
            lock (syncRoot)
            {
                if (!resolvers.ContainsKey(type))
                {
                    if (!registrationCallbacks.TryGetValue(type, out var callbacks))
                    {
                        registrationCallbacks[type] = callbacks = new List<Action>();
                    }
                    callbacks.Add(action);
                    return;
                }
            }
            action();
        }

        private void Register(Type serviceType, Func<object> resolver)
        {
            List<Action> callbacks;
            lock (syncRoot)
            {
                resolvers[serviceType] = resolver;
                if (registrationCallbacks.TryGetValue(serviceType, out callbacks))
                {
                    registrationCallbacks.Remove(serviceType);
                }
            }
            callbacks?.ForEach(callback => callback());
        }

        private bool TryGetResolver(Type type, out Func<object> resolver)
        {
            lock (syncRoot)
            {
                if (resolvers.TryGetValue(type, out resolver))
                {
                    return true;
                }
                if (type.IsGenericType && !type.IsGenericTypeDefinition
                    && openGenericTypes.TryGetValue(type.GetGenericTypeDefinition(), out var openImplementation))
                {
                    var closedImplementation = openImplementation.MakeGenericType(type.GetGenericArguments());
                    resolver = () => IoCConstruct(closedImplementation);
                    return true;
                }
            }
            return false;
        }

        private object ResolveParameter(Type constructedType, ParameterInfo parameter)
        {
            if (TryGetResolver(parameter.ParameterType, out var resolver))
            {
                return resolver();
            }
            if (parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }
            throw new MvxException("Failed to resolve parameter {0} of type {1} when constructing {2}",
                parameter.Name, parameter.ParameterType.FullName, constructedType.FullName);
        }
    }
}
