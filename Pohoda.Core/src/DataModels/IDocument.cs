/*
 * The common shape of every business document: type, date, number, partner and delivery data,
 * VAT-split totals, rounding, currency and items. It inherits sync state, notes, creation date and
 * clone and delete flags through its base interfaces. Grid-prefixed and CompanyNameOrName members
 * are read-only values for list display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Pohoda.Core.DataModels.Enums;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels
{
    public interface IDocument : INoteModel, ISyncableEntity, ICreatedDateSupport, ICloneable, IBusinessPartnerDetailsSupport, IDeliveryAddressDetailsSupport
    {
        DocumentTypeEnum DocumentType { get; }

        DateTime Date { get; set; }

        DateTimeOffset? PhSyncDate { get; set; }

        /// <summary>
        /// Also declared by IBusinessPartnerDetailsSupport with the same type, so one implementing
        /// property satisfies both.
        /// </summary>
        Guid? BusinessPartnerGuid { get; set; }

        string DocumentNumber { get; set; }

        string DocumentNumberNormalized { get; }

        string Contract { get; set; }

        /// <summary>
        /// Totals are split per VAT band, giving a base and a VAT amount for the low, high and
        /// third rates, plus a total with VAT.
        /// </summary>
        decimal Price { get; set; }

        decimal PriceLow { get; set; }

        decimal PriceLowVAT { get; set; }

        decimal PriceHigh { get; set; }

        decimal PriceHighVAT { get; set; }

        decimal PriceThird { get; set; }

        decimal PriceThirdVAT { get; set; }

        decimal TotalPriceWithVAT { get; set; }

        decimal? RoundingAmount { get; set; }

        string Text { get; set; }

        int? RoundingDocument { get; set; }

        int? RoundingVAT { get; set; }

        bool? CalculateVAT { get; set; }

        /// <summary>
        /// Items are exposed as a read-only IEnumerable of the item interface, so callers can
        /// enumerate them but cannot add through this member.
        /// </summary>
        IEnumerable<IDocumentItem> Items { get; }

        string CurrencySymbol { get; set; }

        decimal GridPrice { get; }

        Color GridPriceColor { get; }

        VatCalculationMethodEnum VatCalculationMethod { get; set; }

        Guid? CreatedByClientId { get; set; }

        Guid? CentreGuid { get; set; }

        Guid? ActivityGuid { get; set; }

        bool IsDocumentSynchronizationToPhEnabled { get; set; }

        string CompanyNameOrName { get; }

        DateTime GridDate { get; }

        string GridDateTitle { get; }

        bool HasRelationToInvoice { get; set; }

        bool IsDateVisible { get; }

        DocumentPaymentStatus PaymentStatus { get; }
    }
}
