/*
 * Declares document-level calculations for a document type and its item type: item recalculation,
 * VAT recapitulation, rounding, price totals and the VAT calculation method. The in modifier on
 * TDocument lets a service written for a base document type be used where one for a derived
 * document type is expected. Recalculation is offered both as separate steps and as combined
 * calls, and ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation is the only
 * asynchronous member.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public interface IDocumentCalculationService<in TDocument, TDocumentItem> : ICalculationService
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        DocumentPrices CalculateDocumentPrices(TDocument document);

        decimal CalculateDocumentRounding(TDocument document);

        decimal CalculateTaxBaseFromPriceWithVat(decimal priceWithVat, VatRateItem vatRateItem);

        /// <summary>
        /// actionName defaults to "Update entity" when the caller omits it.
        /// </summary>
        bool CheckAndFixDocumentAmounts(TDocument document, string actionName = "Update entity");

        void CheckAndSetCorrectVatCalculationMethod(TDocument document);

        void RecalculateDocumentItems(TDocument document);

        void RecalculateDocumentItemsAndRecapitulation(TDocument document);

        void RecalculateDocumentRecapitulationWithAdditionalData(TDocument document);

        void RecalculateDocumentRecapitulation(TDocument document);

        void SetDocumentPrices(TDocument document, DocumentPrices prices);

        /// <summary>
        /// rounding is optional and defaults to null.
        /// </summary>
        void SetRoundingInfo(TDocument document, DocumentRoundingInfo rounding = null);

        void SetVatCalculationMethodForDocument(TDocument document);

        Task ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation(TDocument document);

        DateTime GetDocumentVatRateValidityDate(TDocument document);
    }
}
