/*
 * Maps the application locale to its test-companies provider and registers it under
 * ITestCompaniesProvider in the shared container, so later resolves of that interface return the
 * locale's implementation. Locales other than Czech and Slovak throw, and nothing is registered.
 */
using System;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;

namespace Velsara.Common.TestCompanies
{
    public static class TestCompanyProviderInitialization
    {
        public static void RegisterTypesToDependencyInjectionContainer(StwApplicationLocaleEnum applicationLocale)
        {
            RegisterTestCompanyProvider(applicationLocale);
        }

        private static void RegisterTestCompanyProvider(StwApplicationLocaleEnum applicationLocale)
        {
            switch (applicationLocale)
            {
                case StwApplicationLocaleEnum.Czech:
                    // Reading Container here creates the shared container if it does not exist
                    // yet, so any custom factory must be set before this runs.
                    StwDependencyContainerProvider.Container.RegisterType<ITestCompaniesProvider, CzTestCompaniesProvider>();
                    break;
                case StwApplicationLocaleEnum.Slovak:
                    StwDependencyContainerProvider.Container.RegisterType<ITestCompaniesProvider, SkTestCompaniesProvider>();
                    break;
                default:
                    throw new Exception("Unknown locale for registering test companies provider.");
            }
        }
    }
}
