/*
 * Hands out document calculation services typed by document and item, plus a dedicated
 * SaleVoucherCalculationService. Each is resolved from the IoC container and initialised with VAT
 * calculation method information before it is returned. The document-based overload takes the
 * method and VAT date from the document. The date-only overload uses
 * VatCalculationMethodEnum.Unknown. Both generic public overloads funnel into one private method
 * that resolves and initialises the service.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Calculations.Documents;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.Services.Calculations.CalculationProviders
{
    public class DocumentCalculationServiceProvider
    {
        public static DocumentCalculationServiceProvider Instance => Lazy.Value;

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so only one provider instance is built.
        /// </summary>
        private static readonly Lazy<DocumentCalculationServiceProvider> Lazy = new(() => new DocumentCalculationServiceProvider());

        private DocumentCalculationServiceProvider()
        {
        }

        /// <summary>
        /// TDocument must be a Document of TDocumentItem, and TDocumentItem needs a parameterless
        /// constructor. These constraints mirror those on IDocumentCalculationService, so the
        /// container lookup below is typed accordingly.
        /// </summary>
        public IDocumentCalculationService<TDocument, TDocumentItem> CreateDocumentCalculationService<TDocument, TDocumentItem>(
            IDocument document)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            // The VAT date is derived by DetermineDocumentDateForVatCalculation rather than read
            // from a single field.
            return CreateDocumentCalculationService<TDocument, TDocumentItem>(document.VatCalculationMethod,
                document.DetermineDocumentDateForVatCalculation());
        }

        public IDocumentCalculationService<TDocument, TDocumentItem> CreateDocumentCalculationService<TDocument, TDocumentItem>(
            DateTime documentVatDate)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            // Only the date is known here, so the method is passed as Unknown.
            return CreateDocumentCalculationService<TDocument, TDocumentItem>(VatCalculationMethodEnum.Unknown,
                documentVatDate);
        }

        /// <summary>
        /// Sale vouchers are resolved as the concrete SaleVoucherCalculationService instead of
        /// through the generic interface. They receive the same initialisation from the voucher's
        /// own method and VAT date.
        /// </summary>
        public SaleVoucherCalculationService CreateSaleVoucherCalculationService(SaleVoucher saleVoucher)
        {
            var saleVoucherCalculationService = Mvx.IoCProvider.Resolve<SaleVoucherCalculationService>();
            saleVoucherCalculationService.InitializeVatCalculationMethodDeterminingInfo(
                Velsara.Calculations.VatCalculation.DataModels.VatCalculationMethodDeterminingInfo.Create(
                    saleVoucher.VatCalculationMethod, saleVoucher.DetermineDocumentDateForVatCalculation()));

            return saleVoucherCalculationService;
        }

        private IDocumentCalculationService<TDocument, TDocumentItem> CreateDocumentCalculationService<TDocument, TDocumentItem>(
            VatCalculationMethodEnum vatCalculationMethod, DateTime documentVatDate)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            // The closed generic interface type must be registered in the container for these
            // exact type arguments.
            IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService =
                Mvx.IoCProvider.Resolve<IDocumentCalculationService<TDocument, TDocumentItem>>();
            documentCalculationService.InitializeVatCalculationMethodDeterminingInfo(
                Velsara.Calculations.VatCalculation.DataModels.VatCalculationMethodDeterminingInfo.Create(
                    vatCalculationMethod, documentVatDate));

            return documentCalculationService;
        }
    }
}
