/*
 * Registers a type with the MvvmCross container under its own type and every interface it
 * implements, either as a new instance per resolve or as a lazily created singleton.
 */
using System;
using System.Linq;
using MvvmCross.IoC;
using Velsara.Common.Util;
using Velsara.DependencyInjection;

namespace Pohoda.Core.Util
{
    public class AlredorDependencyRegistrar : IStwDependencyRegistrar
    {
        public void AddTransient(Type implementationType) => 
            MvxTypeExtensions.RegisterAsDynamic(GetServiceTypeAndImplementationTypePairs(implementationType));

        public void AddSingleton(Type implementationType) => 
            MvxTypeExtensions.RegisterAsLazySingleton(GetServiceTypeAndImplementationTypePairs(implementationType));

        /// <summary>
        /// Builds one pair whose service list is all interfaces from GetInterfaces, including
        /// inherited ones, plus the concrete type. So resolving any of them returns the same
        /// implementation.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<MvxTypeExtensions.ServiceTypeAndImplementationTypePair> GetServiceTypeAndImplementationTypePairs(Type implementationType) => 
            Enumerables.Create(new MvxTypeExtensions.ServiceTypeAndImplementationTypePair(implementationType.GetInterfaces().Append(implementationType).ToList(), implementationType));
    }
}
