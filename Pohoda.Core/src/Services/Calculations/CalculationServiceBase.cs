/*
 * Holds the collaborators that calculation services share: a document calculation service built
 * from rounding settings and VAT-method information, a rounding service and a currency converter.
 * Each is resolved from the MvvmCross IoC container on first use and then cached. Callers must
 * pass the VAT-method information through InitializeVatCalculationMethodDeterminingInfo before
 * anything touches AlredorDocumentCalculationService or VatCalculationMethod. That first access
 * builds the service from whatever information is held at that moment.
 */
using System;
using MvvmCross;
using Velsara.Calculations.VatCalculation.DataModels;
using Velsara.Calculations.DocumentCalculation;
using Velsara.Calculations.VatCalculation.Constants;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.ForeignCurrency;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Calculations.DataModels;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Calculations
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class CalculationServiceBase : ICalculationService
    {
        /// <summary>
        /// Read only when the document calculation service is first built; setting it afterwards
        /// leaves an already cached service unchanged.
        /// </summary>
        protected VatCalculationMethodDeterminingInfo VatCalculationMethodDeterminingInfo;

        private StwDocumentCalculationService alredorDocumentCalculationService;
        private DocumentRoundingInfo defaultRoundingInfo;
        private IRoundingService roundingService;
        private IForeignCurrencyConverter foreignCurrencyConverter;

        /// <summary>
        /// //Nepovinný parametr DocumentCalculationReason určuje důvod, pro který se prepočet cen, vypočet DPH atd. provádí.
        /// Někdy je to pro správný chod napocitání nezbytné
        /// </summary>
        protected DocumentCalculationReason DocumentCalculationReason { get; private set; }

        /// <summary>
        /// Built once on first access from DefaultRoundingInfo and the VAT-method information. It
        /// throws when that information is still null, and every later access returns the same
        /// instance.
        /// </summary>
        protected StwDocumentCalculationService AlredorDocumentCalculationService
        {
            get
            {
                if (alredorDocumentCalculationService is null)
                {
                    if (VatCalculationMethodDeterminingInfo is null)
                    {
                        throw new Exception($"VAT calculation method determining info not specified.");
                    }

                    alredorDocumentCalculationService = StwCalculationServiceProvider.Instance
                        .CreateDocumentCalculationService(DefaultRoundingInfo, VatCalculationMethodDeterminingInfo);
                }

                return alredorDocumentCalculationService;
            }
        }

        /// <summary>
        /// Reading this builds the document calculation service if it does not exist yet, so it
        /// throws under the same condition.
        /// </summary>
        public VatCalculationMethodEnum VatCalculationMethod => AlredorDocumentCalculationService.VatCalculationMethod;

        protected DocumentRoundingInfo DefaultRoundingInfo => defaultRoundingInfo ??=
            Mvx.IoCProvider.Resolve<IDocumentRoundingInfoProvider>().GetRoundingInfo();

        protected IRoundingService RoundingService => roundingService ??= Mvx.IoCProvider.Resolve<IRoundingService>();

        protected IForeignCurrencyConverter ForeignCurrencyConverter =>
            foreignCurrencyConverter ??= Mvx.IoCProvider.Resolve<IForeignCurrencyConverter>();

        public void InitializeVatCalculationMethodDeterminingInfo(VatCalculationMethodDeterminingInfo info)
        {
            VatCalculationMethodDeterminingInfo = info;
        }

        public void InitializeDocumentCalculationReason(DocumentCalculationReason reason)
        {
            DocumentCalculationReason = reason;
        }
    }
}
