/*
 * A priced document item for PDF output: item fields, prices and VAT, discount, set-relation
 * flags, registration number and warranty data, and brief and detailed descriptions with English
 * variants. The data is exposed through two interfaces.
 */
using System;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;

namespace Velsara.Pdf.Model
{
    public class PdfDocumentItem : IPrintableRegistrationNumberDocumentItem, IBriefAndDetailedDescription
    {
        #region implementation ofIPrintableDocumentItem

        public int? ItemTemplateType { get; set; }

        public string Code { get; set; }

        public string Unit { get; set; }

        public decimal? Quantity { get; set; }

        public string Text { get; set; }

        public string Note { get; set; }

        public bool IsVatIncluded { get; set; }

        public decimal DiscountPercentage { get; set; }

        public decimal? UnitPrice { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// An int, so only whole-number rates can be held.
        /// </summary>
        public int VatRate { get; set; }

        public decimal PriceVat { get; set; }

        public int RelationType { get; set; }

        public bool HasCompletOrSuiteRelationWithDifferentVatRate { get; set; }

        public bool IsCompletOrSuiteWithChildrenInDifferentVatRate { get; set; }

        /// <summary>
        /// Nullable, giving a third state besides included and not included.
        /// </summary>
        public bool? CompletOrSuiteItemsIsVatIncluded { get; set; }

        #endregion implementation ofIPrintableDocumentItem

        #region implementation of IPrintableRegistrationNumberDocumentItem

        /// <summary>
        /// RegistrationNumberSection prints its section when this is not None, or when an
        /// expiration date or a warranty unit is set. Batch and SerialNumber get a localized label
        /// before RegistrationNumberName.
        /// </summary>
        public RegistrationNumberEnum RegistrationNumberEnum { get; set; }

        public string RegistrationNumberName { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Left out of the printed warranty text when WarrantyUnit is Lifelong; when it is null,
        /// the unit word is inflected as for 0.
        /// </summary>
        public int? WarrantyLength { get; set; }

        public WarrantyUnitEnum WarrantyUnit { get; set; }

        #endregion implementation of IPrintableRegistrationNumberDocumentItem

        #region implementation of IBriefAndDetailedDescription

        public string BriefDescription { get; set; }

        public string BriefDescriptionInEnglish { get; set; }

        public string DetailedDescription { get; set; }

        public string DetailedDescriptionInEnglish { get; set; }

        #endregion implementation of IBriefAndDetailedDescription
    }
}
