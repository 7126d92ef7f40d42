/*
 * A bill-of-delivery item for PDF output. It holds the basic item fields plus the registration
 * number, expiry and warranty data that RegistrationNumberSection reads through
 * IPrintableRegistrationNumberDocumentItem. Nullable reference types are on, so every string here
 * may be null.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;
using System;

#nullable enable

namespace Velsara.Pdf.Model
{
    public class PdfBillOfDeliveryItem : IPrintableRegistrationNumberDocumentItem
    {
        #region implementation of IPrintableDocumentItem

        public string? Code { get; set; }

        public string? Text { get; set; }

        public string? Note { get; set; }

        public decimal? Quantity { get; set; }

        public string? Unit { get; set; }

        public int? ItemTemplateType { get; set; }

        public int RelationType { get; set; }

        #endregion implementation of IPrintableDocumentItem

        #region implementation of IPrintableRegistrationNumberDocumentItem

        public RegistrationNumberEnum RegistrationNumberEnum { get; set; }

        public string? RegistrationNumberName { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Left out of the printed warranty text when WarrantyUnit is Lifelong; when it is null,
        /// the unit word is inflected as for 0.
        /// </summary>
        public int? WarrantyLength { get; set; }

        /// <summary>
        /// None suppresses the warranty part of the registration section.
        /// </summary>
        public WarrantyUnitEnum WarrantyUnit { get; set; }

        #endregion implementation of IPrintableRegistrationNumberDocumentItem
    }
}
