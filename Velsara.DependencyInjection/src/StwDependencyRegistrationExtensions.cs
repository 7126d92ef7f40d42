/*
 * Scans the assemblies of the given types for concrete classes that carry a Singleton or Transient
 * registration attribute matching the requested environment, and hands each one to the registrar.
 * Types are gathered even when some fail to load, then filtered by abstractness and attribute
 * environment, deduplicated, and split by attribute kind. All singletons are registered before any
 * transients, and the same registrar is returned for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velsara.DependencyInjection
{
    public static class StwDependencyRegistrationExtensions
    {
        /// <summary>
        ///     Registers all types matching different assembly, by provided types (as generics or opened types).
        /// </summary>
        /// <param name="registrar"></param>
        /// <param name="environment">Filter by environment</param>
        /// <param name="types">Types to search in</param>
        /// <returns>Dependency Registrar</returns>
        public static IStwDependencyRegistrar RegisterServicesFromAssembliesOfTypes(
            this IStwDependencyRegistrar registrar,
            StwApplicationEnvironmentEnum environment,
            params Type[] types)
        {
            // Deduplicates the marker types; two markers from one assembly still scan it twice,
            // but the outer set removes the repeated results.
            var typesHash = types.ToHashSet();
            var typesWithAttributeHashSet = typesHash
                .SelectMany(x => x.Assembly.GetCreatableTypesFromAssembly().Where
                    (FilterTypesToRegisterByRegistrationAttribute(environment))).ToHashSet();

            // A class carrying both Singleton and Transient appears in both filtered sets, so it
            // is passed to AddSingleton and then to AddTransient.
            registrar
                .RegisterToDi(typesWithAttributeHashSet.FilterTypesByLifetimeAttribute<StwDi.Singleton>(),
                    (dependencyRegistrar, type) => dependencyRegistrar.AddSingleton(type))
                .RegisterToDi(typesWithAttributeHashSet.FilterTypesByLifetimeAttribute<StwDi.Transient>(),
                    (dependencyRegistrar, type) => dependencyRegistrar.AddTransient(type));

            return registrar;
        }

        static IEnumerable<Type> GetCreatableTypesFromAssembly(this Assembly assembly)
        {
            try
            {
                return assembly.DefinedTypes.GetCreatableTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, the exception's Types array holds null in their
                // slots, and the null filter drops them so the loaded types are still scanned.
                return e.Types.GetCreatableTypes();
            }
        }

        static IEnumerable<Type> GetCreatableTypes(this IEnumerable<Type> types)
        {
            return types.Where(t => t != null);
        }

        static Func<Type, bool> FilterTypesToRegisterByRegistrationAttribute(
            StwApplicationEnvironmentEnum environment)
        {
            return t =>
            {
                if (t.IsAbstract || t.IsInterface) return false;

                var attributes = t.GetCustomAttributes<StwDi.RegistrationAttribute>();
                // HasFlag is true when every bit of the requested environment is set on the
                // attribute: an attribute of Czech matches a TestCz request but not a TestSk one,
                // and None on the attribute matches any request.
                return attributes.Any(attribute => attribute.Environment == StwApplicationEnvironmentEnum.None ||
                                                   attribute.Environment.HasFlag(environment));
            };
        }

        static HashSet<T> ToHashSet<T>(this IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        static IEnumerable<Type> FilterTypesByLifetimeAttribute<TAttribute>(this IEnumerable<Type> types)
            where TAttribute : StwDi.RegistrationAttribute
        {
            // Materialised into a set so the attribute lookup runs once per call rather than on
            // each enumeration.
            return types.Where(x => x.GetCustomAttribute<TAttribute>() != null).ToHashSet();
        }

        static IStwDependencyRegistrar RegisterToDi(this IStwDependencyRegistrar registrar,
            IEnumerable<Type> typesWithAttribute, Action<IStwDependencyRegistrar, Type> registerToDiAction)
        {
            foreach (var type in typesWithAttribute) registerToDiAction.Invoke(registrar, type);

            return registrar;
        }
    }
}
