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
        public static void RegisterTypesToDependencyInjectionContainer(AlredorApplicationLocaleEnum applicationLocale)
        {
            // Runs first, so an unsupported locale throws before the document calculation and
            // rounding services are registered.
            RegisterVatCalculationService(applicationLocale);
            AlredorDependencyContainerProvider.Container.RegisterType<AlredorDocumentCalculationService, AlredorDocumentCalculationService>();
            AlredorDependencyContainerProvider.Container.RegisterType<NumberRoundingService, NumberRoundingService>();
        }

        private static void RegisterVatCalculationService(AlredorApplicationLocaleEnum applicationLocale)
        {
            // Exactly one VAT implementation is bound per locale.
            switch (applicationLocale)
            {
                case AlredorApplicationLocaleEnum.Cz:
                    AlredorDependencyContainerProvider.Container.RegisterType<IAlredorVatCalculationService, CzAlredorVatCalculationService>();
                    break;
                case AlredorApplicationLocaleEnum.Sk:
                    AlredorDependencyContainerProvider.Container.RegisterType<IAlredorVatCalculationService, SkAlredorVatCalculationService>();
                    break;
                // Any locale other than Cz or Sk throws here rather than leaving
                // IAlredorVatCalculationService unregistered.
                default:
                    throw new Exception("Unknown locale for registering VAT calculation service");
            }
        }
    }
}
