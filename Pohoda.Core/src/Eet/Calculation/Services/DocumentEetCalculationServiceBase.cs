/*
 * Computes EET amounts for a document from its items. The code copies the items that pass the
 * overridable FilterRelevantDocumentItems, plus the document's rounding amount, into a
 * StwEetDocument. It hands that document to a DocumentEetCalculationService resolved from the
 * MvvmCross IoC container, which fills in the totals. It then copies those totals into a new
 * DocumentEetAmounts. ComputeEetAmounts only wraps that synchronous result in a completed Task, so
 * subclasses can narrow the item set or replace ComputeEetAmounts entirely.
 * ConvertZeroEetPartialAmountsToNull is a helper for subclasses and is not called on this class's
 * own path.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Eet.Calculations;
using Velsara.Eet.Models.Interfaces;

namespace Pohoda.Core.Eet.Calculation.Services
{
    /// <summary>
    /// TDocumentItem needs a parameterless constructor, and the code reads Items and RoundingAmount
    /// by casting TDocument to Document&lt;TDocumentItem&gt;.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class DocumentEetCalculationServiceBase<TDocument, TDocumentItem> : IDocumentEetCalculationService<TDocument>
        where TDocument : AccountableDocument<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        /// <inheritdoc />
        public virtual System.Threading.Tasks.Task<DocumentEetAmounts> ComputeEetAmounts(TDocument document) =>
            System.Threading.Tasks.Task.FromResult(ComputeEetSumsFromItems(document));

        /// <summary>
        /// A null document or a null Items collection yields an empty list, so the calculation then
        /// runs on zero items instead of throwing; ToList takes a snapshot of the items.
        /// </summary>
        protected virtual IEnumerable<TDocumentItem> FilterRelevantDocumentItems(TDocument document) =>
            ((Document<TDocumentItem>)document)?.Items?.ToList() ?? new List<TDocumentItem>();

        /// <summary>
        /// The three steps must run in this order: build the StwEetDocument, let the calculation
        /// service set its totals in place, then read them back. Reading before the calculation
        /// would copy whatever the new StwEetDocument holds by default.
        /// </summary>
        public DocumentEetAmounts ComputeEetSumsFromItems(TDocument document)
        {
            var stwEetDocument = CreateStwEetDocument(document);

            // The concrete service is resolved on every call and works by mutating stwEetDocument
            // rather than by returning a result.
            Mvx.IoCProvider.Resolve<DocumentEetCalculationService>().CalculateAndSetEetAmounts(stwEetDocument);

            return GetEetSumsFromStwDocument(stwEetDocument);
        }

        /// <summary>
        /// Passes 13 partial amounts through ZeroToNull and writes each back into the same object.
        /// SaleTotalAmount is the one field set by GetEetSumsFromStwDocument that this method
        /// leaves untouched.
        /// </summary>
        protected void ConvertZeroEetPartialAmountsToNull(
            DocumentEetAmounts documentEetAmounts)
        {
            documentEetAmounts.BasicVatRateTotalTaxBase =
                documentEetAmounts.BasicVatRateTotalTaxBase.ZeroToNull();
            documentEetAmounts.BasicVatRateTotalVat =
                documentEetAmounts.BasicVatRateTotalVat.ZeroToNull();
            documentEetAmounts.FirstReducedVatRateTotalTaxBase =
                documentEetAmounts.FirstReducedVatRateTotalTaxBase.ZeroToNull();
            documentEetAmounts.FirstReducedVatRateTotalVat =
                documentEetAmounts.FirstReducedVatRateTotalVat.ZeroToNull();
            documentEetAmounts.SecondReducedVatRateTotalTaxBase =
                documentEetAmounts.SecondReducedVatRateTotalTaxBase.ZeroToNull();
            documentEetAmounts.SecondReducedVatRateTotalVat =
                documentEetAmounts.SecondReducedVatRateTotalVat.ZeroToNull();
            documentEetAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount =
                documentEetAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.ZeroToNull();
            documentEetAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount =
                documentEetAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount.ZeroToNull();
            documentEetAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount =
                documentEetAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount.ZeroToNull();
            documentEetAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount =
                documentEetAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount.ZeroToNull();
            documentEetAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount =
                documentEetAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount.ZeroToNull();
            documentEetAmounts.TaxFreeTaxBaseTotalAmount =
                documentEetAmounts.TaxFreeTaxBaseTotalAmount.ZeroToNull();
            documentEetAmounts.TravelServiceTotalAmount =
                documentEetAmounts.TravelServiceTotalAmount.ZeroToNull();
        }
        
        /// <summary>
        /// Copies all 14 totals one to one without ZeroToNull, so a zero total computed by the
        /// service stays zero in the result.
        /// </summary>
        private DocumentEetAmounts GetEetSumsFromStwDocument(
            IAlredorEetDocument stwEetDocument) =>
            new()
            {
                BasicVatRateTotalTaxBase = stwEetDocument.BasicVatRateTotalTaxBase,
                BasicVatRateTotalVat = stwEetDocument.BasicVatRateTotalVat,
                FirstReducedVatRateTotalTaxBase = stwEetDocument.FirstReducedVatRateTotalTaxBase,
                FirstReducedVatRateTotalVat = stwEetDocument.FirstReducedVatRateTotalVat,
                SecondReducedVatRateTotalTaxBase = stwEetDocument.SecondReducedVatRateTotalTaxBase,
                SecondReducedVatRateTotalVat = stwEetDocument.SecondReducedVatRateTotalVat,
                SaleTotalAmount = stwEetDocument.SaleTotalAmount,
                UsedGoodsSaleWithBasicVatRateTotalAmount = stwEetDocument.UsedGoodsSaleWithBasicVatRateTotalAmount,
                UsedGoodsSaleWithFirstReducedVatRateTotalAmount = stwEetDocument.UsedGoodsSaleWithFirstReducedVatRateTotalAmount,
                UsedGoodsSaleWithSecondReducedVatRateTotalAmount = stwEetDocument.UsedGoodsSaleWithSecondReducedVatRateTotalAmount,
                IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount = stwEetDocument.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount,
                SubsequentDrawingOrSettlementPaymentsTotalAmount = stwEetDocument.SubsequentDrawingOrSettlementPaymentsTotalAmount,
                TravelServiceTotalAmount = stwEetDocument.TravelServiceTotalAmount,
                TaxFreeTaxBaseTotalAmount = stwEetDocument.TaxFreeTaxBaseTotalAmount
            };

        /// <summary>
        /// A missing RoundingAmount becomes 0 through GetValueOrDefault; unlike
        /// FilterRelevantDocumentItems, this cast has no null check on the document.
        /// </summary>
        private IAlredorEetDocument CreateStwEetDocument(TDocument document) =>
            new StwEetDocument
            {
                Items = CreateItems(document),
                RoundingAmount = ((Document<TDocumentItem>)document).RoundingAmount.GetValueOrDefault()
            };

        /// <summary>
        /// Select is deferred, so each enumeration of Items runs the filter and mapping again and
        /// builds fresh StwEetDocumentItem objects.
        /// </summary>
        private IEnumerable<IAlredorEetDocumentItem> CreateItems(TDocument document) =>
            FilterRelevantDocumentItems(document)
                .Select(CreateStwEetDocumentItem);

        /// <summary>
        /// Item type and VAT rate type come from extension methods on the item, while Price,
        /// PriceVAT and TotalPriceWithVat go into Price, Vat and PriceWithVat.
        /// </summary>
        private IAlredorEetDocumentItem CreateStwEetDocumentItem(TDocumentItem documentItem) =>
            new StwEetDocumentItem
            {
                AlredorEetItemType = documentItem.GetStwEetItemTypeFromEetItemType(),
                AlredorVatRateType = documentItem.GetStwVatRateTypeFromRateVat(),
                Price = documentItem.Price,
                Vat = documentItem.PriceVAT,
                PriceWithVat = documentItem.TotalPriceWithVat,
                ReverseCharge = documentItem.ReverseCharge
            };
    }
}
