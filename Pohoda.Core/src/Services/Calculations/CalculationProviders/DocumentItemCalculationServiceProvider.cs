/*
 * Hands out item-level calculation services typed by document and item type, resolved from the IoC
 * container and initialised with VAT calculation method information. The document overload takes
 * the method and VAT date from the document. The date-only overload uses
 * VatCalculationMethodEnum.Unknown. Unlike the other providers, the overload taking an explicit
 * method and date is public, so callers can also supply both values directly.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Calculations.DocumentItems;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.Services.Calculations.CalculationProviders
{
    public class DocumentItemCalculationServiceProvider
    {
        public static DocumentItemCalculationServiceProvider Instance => Lazy.Value;

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation of the single instance.
        /// </summary>
        private static readonly Lazy<DocumentItemCalculationServiceProvider> Lazy = new(() => new DocumentItemCalculationServiceProvider());

        private DocumentItemCalculationServiceProvider()
        {
        }

        public IDocumentItemCalculationService<TDocument, TDocumentItem> CreateDocumentItemCalculationService<TDocument, TDocumentItem>(
            IDocument document)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            // Takes the VAT method from the document and the date from
            // DetermineDocumentDateForVatCalculation.
            return CreateDocumentItemCalculationService<TDocument, TDocumentItem>(document.VatCalculationMethod,
                document.DetermineDocumentDateForVatCalculation());
        }

        public IDocumentItemCalculationService<TDocument, TDocumentItem> CreateDocumentItemCalculationService<TDocument, TDocumentItem>(
            DateTime documentVatDate)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            // With only a date available, the method defaults to Unknown.
            return CreateDocumentItemCalculationService<TDocument, TDocumentItem>(VatCalculationMethodEnum.Unknown,
                documentVatDate);
        }

        /// <summary>
        /// All other overloads end here. The service is resolved from the container for the exact
        /// closed generic type and initialised before it is returned.
        /// </summary>
        public IDocumentItemCalculationService<TDocument, TDocumentItem> CreateDocumentItemCalculationService<TDocument, TDocumentItem>(
            VatCalculationMethodEnum vatCalculationMethod, DateTime documentVatDate)
            where TDocument : DataModels.Document<TDocumentItem>
            where TDocumentItem : DocumentItem, new()
        {
            IDocumentItemCalculationService<TDocument, TDocumentItem> documentItemCalculationService =
                Mvx.IoCProvider.Resolve<IDocumentItemCalculationService<TDocument, TDocumentItem>>();
            documentItemCalculationService.InitializeVatCalculationMethodDeterminingInfo(
                Velsara.Calculations.VatCalculation.DataModels.VatCalculationMethodDeterminingInfo.Create(
                    vatCalculationMethod, documentVatDate));

            return documentItemCalculationService;
        }
    }
}
