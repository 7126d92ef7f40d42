// Stands in for MvvmCross: assembly scans and bulk registration into the IoC container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public static class MvxTypeExtensions
    {
        /// <summary>The non-abstract classes of the assembly that have a public constructor; an open generic class is registered for its closed forms.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }

            return types.Where(t => t.IsClass && !t.IsAbstract && (!t.ContainsGenericParameters || t.IsGenericTypeDefinition)
                                    && t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Length > 0);
        }

        /// <summary>Each implementation is built on first resolve, once, and shared by all its service types.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var ioc = Mvx.IoCProvider;
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var instance = MvxIoCContainer.CreateOnce(() => ioc.IoCConstruct(implementationType));
                foreach (var serviceType in pair.ServiceTypes)
                {
                    ioc.RegisterSingleton(serviceType, instance);
                }
            }
        }

        /// <summary>Each service type gets a new instance of the implementation on each resolve.</summary>
        public static void RegisterAsDynamic(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var ioc = Mvx.IoCProvider;
            foreach (var pair in pairs)
            {
                foreach (var serviceType in pair.ServiceTypes)
                {
                    ioc.RegisterType(serviceType, pair.ImplementationType);
                }
            }
        }

        public class ServiceTypeAndImplementationTypePair
        {
            public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
            {
                ServiceTypes = serviceTypes;
                ImplementationType = implementationType;
            }

            public List<Type> ServiceTypes { get; }

            public Type ImplementationType { get; }
        }
    }
}
