/*
 * Hands out common calculation services from the IoC container, each initialised with the VAT
 * calculation method and the date that VAT should be computed for. A document supplies both values
 * itself. A bare date is paired with VatCalculationMethodEnum.Unknown. Both public paths go
 * through one private method, so every service returned has been initialised.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.Services.Calculations.CalculationProviders
{
    public class CommonCalculationServiceProvider
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the single instance once, even under
        /// concurrent first access.
        /// </summary>
        public static CommonCalculationServiceProvider Instance => Lazy.Value;

        private static readonly Lazy<CommonCalculationServiceProvider> Lazy =
            new(() => new CommonCalculationServiceProvider());

        private CommonCalculationServiceProvider()
        {
        }

        public ICommonCalculationService CreateCommonCalculationService(IDocument document)
        {
            // The VAT date comes from DetermineDocumentDateForVatCalculation on the document, not
            // from any single date field.
            return CreateCommonCalculationService(document.VatCalculationMethod,
                document.DetermineDocumentDateForVatCalculation());
        }

        public ICommonCalculationService CreateCommonCalculationService(DateTime documentVatDate)
        {
            // For callers that have only a date: the method is left as Unknown.
            return CreateCommonCalculationService(VatCalculationMethodEnum.Unknown, documentVatDate);
        }

        private ICommonCalculationService CreateCommonCalculationService(
            VatCalculationMethodEnum vatCalculationMethod, DateTime documentVatDate)
        {
            ICommonCalculationService commonCalculationService =
                Mvx.IoCProvider.Resolve<ICommonCalculationService>();
            // Initialisation happens before the service is returned, so callers never receive a
            // service without VAT method information.
            commonCalculationService.InitializeVatCalculationMethodDeterminingInfo(
                Velsara.Calculations.VatCalculation.DataModels.VatCalculationMethodDeterminingInfo.Create(
                    vatCalculationMethod, documentVatDate));

            return commonCalculationService;
        }
    }
}
