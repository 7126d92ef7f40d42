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

        static Type Single(Registrar registrar, string interfaceName) =>
            Assert.Single(registrar.Singletons, t => t.GetInterfaces().Any(i => i.Name == interfaceName));

        static string Read(Type type, string property) =>
            (string)type.GetProperty(property).GetValue(Activator.CreateInstance(type, true));

        [Fact]
        public void Development_RegistersTheDevelopmentAuthorityAndTheCzechDevelopmentClient()
        {
            var registrar = Scan(StwApplicationEnvironmentEnum.Development);

            Assert.Equal(LorbeVikConstants.Urls.DevelopmentUrl, Read(Single(registrar, "ILorbeVikAuthorityUrlProvider"), "Url"));
            Assert.Equal("DevMphCz", Read(Single(registrar, "ILorbeVikClientIdentifier"), "Identifier"));
            Assert.Equal("LorbeVikTokenStorage", Single(registrar, "ILorbeVikTokenStorage").Name);
            Assert.Equal("LorbeVikConnector", Single(registrar, "ILorbeVikConnector").Name);
            Assert.Equal(new[] { typeof(LorbeVikAppendBearerAuthHeaderDelegatingHandler) }, registrar.Transients);
        }

        [Fact]
        public void SlovakProduction_RegistersTheProductionAuthorityAndTheSlovakProductionClient()
        {
            var registrar = Scan(StwApplicationEnvironmentEnum.ProductionSk);

            Assert.Equal(LorbeVikConstants.Urls.ProdUrl, Read(Single(registrar, "ILorbeVikAuthorityUrlProvider"), "Url"));
            Assert.Equal("ProdSk", Read(Single(registrar, "ILorbeVikClientIdentifier"), "Identifier"));
            Assert.Equal("LorbeVikTokenStorage", Single(registrar, "ILorbeVikTokenStorage").Name);
        }
    }
}
