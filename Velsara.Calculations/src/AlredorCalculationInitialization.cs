/*
 * Registers calculation services in the shared dependency container and picks the VAT calculation
 * implementation from the application locale. Czech and Slovak each map to their own
 * IStwVatCalculationService class, while the document calculation and rounding services are
 * registered as themselves.
 */
using Velsara.Calculations.DocumentCalculation;
using Velsara.Calculations.Rounding.Services;
using Velsara.Calculations.VatCalculation;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;

namespace Velsara.Calculations
{
    public class AlredorCalculationInitialization
    {
        public static void RegisterTypesToDependencyInjectionContainer(StwApplicationLocaleEnum applicationLocale)
        {
            // VAT registration runs first, so an unsupported locale throws before the other two
            // services are registered.
            RegisterVatCalculationService(applicationLocale);
            // These are registered as their own concrete types, so callers resolve them by class
            // rather than through an interface.
            StwDependencyContainerProvider.Container.RegisterType<StwDocumentCalculationService, StwDocumentCalculationService>();
            StwDependencyContainerProvider.Container.RegisterType<NumberRoundingService, NumberRoundingService>();
        }

        private static void RegisterVatCalculationService(StwApplicationLocaleEnum applicationLocale)
        {
            switch (applicationLocale)
            {
                case StwApplicationLocaleEnum.Czech:
                    StwDependencyContainerProvider.Container.RegisterType<IStwVatCalculationService, CzStwVatCalculationService>();
                    break;
                case StwApplicationLocaleEnum.Slovak:
                    StwDependencyContainerProvider.Container.RegisterType<IStwVatCalculationService, SkStwVatCalculationService>();
                    break;
                // Any locale other than Cz or Sk throws here rather than leaving
                // IStwVatCalculationService unregistered.
                default:
                    throw new Exception("Unknown locale for registering VAT calculation service");
            }
        }
    }
}
