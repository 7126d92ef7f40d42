/*
 * Checks the attribute-driven scan behind RegisterServicesFromAssembliesOfTypes. Nested marker
 * classes carry StwDi attributes, some limited to one environment. A recording Registrar captures
 * every AddSingleton and AddTransient call. Scan keeps only this class's nested types, so other
 * marked types in the assembly don't affect the asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.DependencyInjection;
using Xunit;

namespace Enterprise.Tests.DependencyInjection
{
    public class DependencyRegistrationTests
    {
        [StwDi.Singleton] public class EverywhereSingleton { }
        [StwDi.Transient(StwApplicationEnvironmentEnum.Czech)] public class CzechTransient { }
        [StwDi.Singleton(StwApplicationEnvironmentEnum.Slovak)] public class SlovakSingleton { }
        /// <summary>
        /// Marked but abstract; neither test expects it registered.
        /// </summary>
        [StwDi.Singleton] public abstract class AbstractSingleton { }
        /// <summary>
        /// Carries no attribute and must never appear in either list.
        /// </summary>
        public class NotMarked { }

        class Registrar : IStwDependencyRegistrar
        {
            public readonly List<Type> Singletons = new List<Type>();
            public readonly List<Type> Transients = new List<Type>();
            public void AddTransient(Type implementationType) => Transients.Add(implementationType);
            public void AddSingleton(Type implementationType) => Singletons.Add(implementationType);
        }

        static Registrar Scan(StwApplicationEnvironmentEnum environment)
        {
            var registrar = new Registrar();
            // Both types live in the same assembly; the exact-list asserts expect each type only
            // once.
            registrar.RegisterServicesFromAssembliesOfTypes(environment, typeof(DependencyRegistrationTests), typeof(NotMarked));
            // Only types declared inside this class are kept, so other marked types of the
            // assembly are dropped.
            registrar.Singletons.RemoveAll(t => t.DeclaringType != typeof(DependencyRegistrationTests));
            registrar.Transients.RemoveAll(t => t.DeclaringType != typeof(DependencyRegistrationTests));
            return registrar;
        }

        [Fact]
        public void Scan_RegistersTheMarkedTypesOfTheAskedEnvironment()
        {
            // For TestCz the Czech transient is expected and the Slovak singleton is not.
            var registrar = Scan(StwApplicationEnvironmentEnum.TestCz);

            Assert.Equal(new[] { typeof(EverywhereSingleton) }, registrar.Singletons);
            Assert.Equal(new[] { typeof(CzechTransient) }, registrar.Transients);
        }

        [Fact]
        public void Scan_WithNone_RegistersEveryMarkedConcreteType()
        {
            // None admits every environment; sorting by name keeps the scan order out of the
            // assert.
            var registrar = Scan(StwApplicationEnvironmentEnum.None);

            Assert.Equal(new[] { typeof(EverywhereSingleton), typeof(SlovakSingleton) }.OrderBy(t => t.Name),
                registrar.Singletons.OrderBy(t => t.Name));
            Assert.Equal(new[] { typeof(CzechTransient) }, registrar.Transients);
        }
    }
}
