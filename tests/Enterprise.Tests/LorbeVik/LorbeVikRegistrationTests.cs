/*
 * Runs the dependency scan of the sign-in integration assembly for several application
 * environments and checks which implementations it registers. A registrar that only records types
 * takes the place of a container, keeping the types it receives as singletons and as transients in
 * two lists. Helpers pick the one singleton that implements a named interface, create it by
 * reflection and read a string property from it. This lets the environment-specific authority URL
 * and client identifier be compared without resolving any service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.DependencyInjection;
using Velsara.Mobile.LorbeVik.Integration;
using Xunit;

namespace Enterprise.Tests.LorbeVik
{
    public class LorbeVikRegistrationTests
    {
        class Registrar : IStwDependencyRegistrar
        {
            public readonly List<Type> Singletons = new List<Type>();
            public readonly List<Type> Transients = new List<Type>();
            public void AddTransient(Type implementationType) => Transients.Add(implementationType);
            public void AddSingleton(Type implementationType) => Singletons.Add(implementationType);
        }

        // The scan as the program runs it for the sign-in assembly.
        static Registrar Scan(StwApplicationEnvironmentEnum environment)
        {
            var registrar = new Registrar();
            registrar.RegisterServicesFromAssembliesOfTypes(environment, typeof(IVelsaraMobileLorbeVikIntegrationAssemblyMarker));
            return registrar;
        }

        /// <summary>
        /// Matches by the interface's simple name, not by its type, and fails unless exactly one
        /// registered singleton implements such an interface.
        /// </summary>
        static Type Single(Registrar registrar, string interfaceName) =>
            Assert.Single(registrar.Singletons, t => t.GetInterfaces().Any(i => i.Name == interfaceName));

        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor; the property
        /// must exist and hold a string, or the call throws.
        /// </summary>
        static string Read(Type type, string property) =>
            (string)type.GetProperty(property).GetValue(Activator.CreateInstance(type, true));

        [Fact]
        public void CzechTest_RegistersTheDevelopmentAuthorityAndTheCzechDevelopmentClient()
        {
            var registrar = Scan(StwApplicationEnvironmentEnum.TestCz);

            Assert.Equal(LorbeVikConstants.Urls.DevelopmentUrl, Read(Single(registrar, "ILorbeVikAuthorityUrlProvider"), "Url"));
            Assert.Equal("DevMphCz", Read(Single(registrar, "ILorbeVikClientIdentifier"), "Identifier"));
            Assert.Equal("LorbeVikTokenStorage", Single(registrar, "ILorbeVikTokenStorage").Name);
            Assert.Equal("LorbeVikConnector", Single(registrar, "ILorbeVikConnector").Name);
            // This is compared as a sequence, so any other transient, or the same handler
            // registered twice, fails the test.
            Assert.Equal(new[] { typeof(LorbeVikAppendBearerAuthHeaderDelegatingHandler) }, registrar.Transients);
        }

        [Fact]
        public void Slovak_RegistersTheSlovakClientOfTheEnvironment()
        {
            // Each scan gets its own registrar, so the test and production registrations are
            // checked apart from each other.
            var test = Scan(StwApplicationEnvironmentEnum.TestSk);
            var production = Scan(StwApplicationEnvironmentEnum.ProductionSk);

            Assert.Equal(LorbeVikConstants.Urls.DevelopmentUrl, Read(Single(test, "ILorbeVikAuthorityUrlProvider"), "Url"));
            Assert.Equal("DevMphSk", Read(Single(test, "ILorbeVikClientIdentifier"), "Identifier"));
            Assert.Equal(LorbeVikConstants.Urls.ProdUrl, Read(Single(production, "ILorbeVikAuthorityUrlProvider"), "Url"));
            Assert.Equal("ProdSk", Read(Single(production, "ILorbeVikClientIdentifier"), "Identifier"));
            Assert.Equal("LorbeVikTokenStorage", Single(production, "ILorbeVikTokenStorage").Name);
        }
    }
}
