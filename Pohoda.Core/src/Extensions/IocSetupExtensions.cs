/*
 * Registers types with the MvvmCross IoC container based on attributes. Only types marked with
 * IocRegisterIncludingInterfacesAttribute that pass the locale check are taken; everything else is
 * skipped. Accepted types are sorted into four groups by singleton versus transient and by
 * self-only versus interface registration. Each group is then registered in one batch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;
using Pohoda.Core.Attributes;
using Pohoda.Core.Util;
using static MvvmCross.IoC.MvxTypeExtensions;

namespace Pohoda.Core.Extensions
{
    public static class IocSetupExtensions
    {
        public static void RegisterTypesFromAssemblyToDependencyContainer(this Assembly assembly)
        {
            // CreatableTypes yields the assembly's concrete, instantiable types, which are then
            // filtered by attribute.
            RegisterTypesToDependencyContainer(assembly.CreatableTypes());
        }

        public static void RegisterTypesToDependencyContainer(this IEnumerable<System.Type> types)
        {
            var groupSingletonTypes = new List<System.Type>();
            var groupTransientTypes = new List<System.Type>();

            var groupSingletonSelfTypes = new List<System.Type>();
            var groupTransientSelfTypes = new List<System.Type>();

            foreach (var type in types)
            {
                var iocRegisterAttribute = type.GetCustomAttribute<IocRegisterIncludingInterfacesAttribute>();
                if (iocRegisterAttribute != null)
                {
                    // An attribute without locale restriction always passes; a restricted one
                    // passes only when OnlyForAppLocale equals the running application locale, so
                    // a type restricted to another locale is never registered.
                    var correctLocalization = !iocRegisterAttribute.IsAppLocaleRestricted || iocRegisterAttribute.OnlyForAppLocale == AppInfo.Instance.ApplicationLocale;

                    if (correctLocalization)
                    {
                        // IocRegisterOnlyAsSelf limits the registration to the concrete type, so
                        // its interfaces cannot be used to resolve it.
                        var isForSelfTypeOnly = type.GetCustomAttribute<IocRegisterOnlyAsSelf>() != null;

                        if (isForSelfTypeOnly)
                        {
                            if (iocRegisterAttribute.AsSingleton)
                            {
                                groupSingletonSelfTypes.Add(type);
                            }
                            else
                            {
                                groupTransientSelfTypes.Add(type);
                            }
                        }
                        else
                        {
                            if (iocRegisterAttribute.AsSingleton)
                            {
                                groupSingletonTypes.Add(type);
                            }
                            else
                            {
                                groupTransientTypes.Add(type);
                            }
                        }
                    }
                }
            }
            // Singleton groups are registered lazily and created on first resolve; transient
            // groups through RegisterAsDynamic produce a new instance on each resolve.
            groupSingletonTypes.AsServiceAndImplementationPairs().RegisterAsLazySingleton();
            groupTransientTypes.AsServiceAndImplementationPairs().RegisterAsDynamic();
            groupSingletonSelfTypes.AsSelfTypeServiceAndImplementationPairs().RegisterAsLazySingleton();
            groupTransientSelfTypes.AsSelfTypeServiceAndImplementationPairs().RegisterAsDynamic();
        }

        private static IEnumerable<ServiceTypeAndImplementationTypePair> AsServiceAndImplementationPairs(this IEnumerable<System.Type> types)
        {
            // The service list holds every interface the type implements plus the type itself, so
            // resolving any of them yields this implementation.
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().Append(t).ToList(), t));
        }

        private static IEnumerable<ServiceTypeAndImplementationTypePair> AsSelfTypeServiceAndImplementationPairs(this IEnumerable<System.Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(new List<System.Type> { t }, t));
        }
    }
}
