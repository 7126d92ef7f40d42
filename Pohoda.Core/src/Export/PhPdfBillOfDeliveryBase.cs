/*
 * Maps a document and its issuing company onto the properties that the PdfBillOfDelivery base
 * reads when it renders a delivery-note PDF. The constructor only stores the two objects and hands
 * the additional data, context and language to the base. Every override reads its source when it
 * is accessed, so the output reflects the state of the objects at render time. Supplier fields and
 * print flags come from the company, and customer fields come from the document, which prefers its
 * delivery address when one is set. Issuer fields come from the context dictionary, and
 * GetDocumentItems converts the items one by one.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using Velsara.Pdf.PDF;
using System;
using System.Collections.Generic;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.Export
{
    public abstract class PhPdfBillOfDeliveryBase<TDocument, TDocumentItem> : PdfBillOfDelivery
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Source of the header, customer and item data; typing it as TDocument lets its items be
        /// read as TDocumentItem.
        /// </summary>
        private readonly TDocument document;
        /// <summary>
        /// Source of every supplier-side field and of the flags that control which item details are
        /// printed.
        /// </summary>
        private readonly Company company;

        public PhPdfBillOfDeliveryBase(TDocument document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) : base(pdfAdditionalData, context, language)
        {
            this.document = document;
            this.company = company;
        }

        public override DocumentTypeEnum DocumentTypeParsed
        {
            get
            {
                // Chooses the enum value from the runtime type of the document, so the first
                // matching case wins. Any other Document subtype throws NotImplementedException
                // whenever this property is read.
                switch (document)
                {
                    case IssuedInvoice _:
                        return DocumentTypeEnum.IssuedInvoice;
                    case IssuedInvoiceCorrectiveTaxDocument _:
                        return DocumentTypeEnum.IssuedInvoiceCorrectiveTaxDocument;
                    case IssuedInvoiceCreditNote _:
                        return DocumentTypeEnum.IssuedInvoiceCreditNote;
                    case IssuedInvoiceDebitNote _:
                        return DocumentTypeEnum.IssuedInvoiceDebitNote;
                    case ReceivedOrder _:
                        return DocumentTypeEnum.ReceivedOrder;
                    case AdvanceInvoice _:
                        return DocumentTypeEnum.AdvanceInvoice;
                    case IssueSlip _:
                        return DocumentTypeEnum.IssueSlip;
                    case DataModels.Documents.IssuedOffer _:
                        return DocumentTypeEnum.IssuedOffer;
                    default:
                        throw new NotImplementedException("DocumentTypeForFilterEnum is not implemented in PhPdfBillOfDeliveryBase.");
                }
            }
        }

        public override string NazevFirmy => company.CompanyName ?? string.Empty;
        public override string Ulice => company.Street ?? string.Empty;
        public override string Number => string.Empty;
        public override string PSC => company.ZIP ?? string.Empty;
        public override string Mesto => company.City ?? string.Empty;

        public override string IC => company.IC ?? string.Empty;
        public override string DIC => company.DIC ?? string.Empty;
        public override string ICDPH => company.ICDPH ?? string.Empty;

        public override string Telefon => company.Phone ?? string.Empty;
        public override string Mobil => company.MobilePhone ?? string.Empty;
        public override string Email => company.Email ?? string.Empty;
        public override string WWW => company.Web ?? string.Empty;
        /// <summary>
        /// A new ImageSupport is built on each read, and the logo bytes are labelled JPEG whatever
        /// they contain; Stamp below is handled the same way.
        /// </summary>
        protected override ImageSupport Logo => new ImageSupport { ImageBytes = company.Logo, ImageType = ImageType.Jpg };
        protected override ImageSupport Stamp => new ImageSupport { ImageBytes = company.Stamp, ImageType = ImageType.Jpg };
        /// <summary>
        /// Switches to the English register text when the base reports English printing, and
        /// returns the stored value with no empty-string fallback.
        /// </summary>
        protected override string CompanyRegister => IsPrintingInEnglish ? company.RegisterInEnglish : company.Register;

        public override string CisloDokladu => document.DocumentNumber ?? string.Empty;
        public override DateTime DatVystav => document.Date;
        public override string CisloObjednavky => string.Empty;
        public override string DenObjednavky => string.Empty;
        protected override string InvoiceText => document.Text ?? string.Empty;
        /// <summary>
        /// Only PayerTypeEnum.NotVatPayer marks the supplier as a non-payer; every other payer type
        /// prints as a VAT payer.
        /// </summary>
        protected override bool IsNonVatPayer => company.PayerType == PayerTypeEnum.NotVatPayer;

        public override string IcOdberatel => document.IC ?? string.Empty;
        public override string DicOdberatel => document.DIC ?? string.Empty;
        public override string IcDphOdberatel => document.ICDPH ?? string.Empty;
        
        /// <summary>
        /// The delivery address counts as set when either its company name or its person name is
        /// non-empty. All the customer lines below then switch to delivery fields together, so
        /// billing and delivery data are never mixed on one printout.
        /// </summary>
        public bool IsSetDeliveryAddress => !string.IsNullOrEmpty(document.DeliveryCompanyName) || !string.IsNullOrEmpty(document.DeliveryName);
        public override string SpolecnostOdberatel => IsSetDeliveryAddress ? document.DeliveryCompanyName : (document.CompanyName ?? string.Empty);
        public override string UtvarOdberatel => IsSetDeliveryAddress ? document.DeliveryDivision : (document.Division ?? string.Empty);
        public override string JmenoOdberatel => IsSetDeliveryAddress ? document.DeliveryName : (document.Name ?? string.Empty);
        public override string UliceOdberatel => IsSetDeliveryAddress ? document.DeliveryStreet : (document.Street ?? string.Empty);
        public override string PscOdberatel => IsSetDeliveryAddress ? document.DeliveryZIP : (document.ZIP ?? string.Empty);
        public override string MestoOdberatel => IsSetDeliveryAddress ? document.DeliveryCity : (document.City ?? string.Empty);
        /// <summary>
        /// PdfCultureInfo turns the country code chosen here into printable text, using the same
        /// delivery-or-billing choice as the other lines.
        /// </summary>
        public override string ZemeOdberatel => PdfCultureInfo.GetCountryTextByCultureInfoAndCountryCode(IsSetDeliveryAddress ? document.DeliveryCountry : document.Country);
        public override string TelefonOdberatel => string.Empty;
        public override string MobilOdberatel => string.Empty;

        /// <summary>
        /// The cast with as yields null when the stored value is not a string; EmailVystavil reads
        /// "UserEmail" the same way.
        /// </summary>
        public override string JmenoVystavil => Context["UserFullName"] as string;
        public override string EmailVystavil => Context["UserEmail"] as string;

        public override string Poznamka => document.Note ?? string.Empty;
        protected override string FooterCreatedInLabel => GetLocalizedString("FooterCreatedInLabel");

        public override DateTime? DateTo => null;
        protected override bool CreateLinkToWeb => true;
        protected override string WebAddress => SharedStrings.WebAddress;
        protected override string WebAddressWithHttp => SharedStrings.WebAddressWithHttp;

        public override bool IsStockItemChildPrintingAllowed => company.InvAllowPrintItemTemplateChild;
        public override bool IsEmailOnInvoicePrinted => company.IsEmailOnInvoicePrinted;
        public override bool IsItemTemplateCodePrinted => company.IsItemTemplateCodePrinted;
        public override bool IsDocumentItemNotePrinted => company.IsDocumentItemNotePrinted;
        protected override bool AddRowToCustomerSection { get; set; }
        public override bool IsItemTemplateDescriptionPrinted => company.IsItemTemplateDescriptionPrinted;

        /// <inheritdoc />
        protected override List<PdfBillOfDeliveryItem> GetDocumentItems()
        {
            // Builds one PDF item per document item, in the same order, so an empty Items
            // collection prints an empty table.
            var pdfItems = new List<PdfBillOfDeliveryItem>();

            foreach (var documentItem in document.Items)
            {
                var pdfDocumentItem = CreateBillOfDeliveryItem(documentItem);
                pdfItems.Add(pdfDocumentItem);
            }

            return pdfItems;
        }
        /// <summary>
        /// Creates <see cref="PdfBillOfDeliveryItem"/> from given <paramref name="documentItem"/> and copies all necessary data into it.
        /// </summary>
        /// <param name="documentItem">Document item.</param>
        /// <returns><see cref="PdfBillOfDeliveryItem"/> with filled data.</returns>
        private PdfBillOfDeliveryItem CreateBillOfDeliveryItem(TDocumentItem documentItem)
        {
            // Copies the printable fields. For a text item with zero quantity, Quantity and Unit
            // are left null so that no "0" and no unit are printed; for example, a text item with
            // quantity 2 keeps both.
            var pdfDocumentItem = new PdfBillOfDeliveryItem
            {
                Code = documentItem.Code,
                Text = documentItem.Text,
                Note = documentItem.Note,
                Quantity = IsTextItemWithZeroQuantity(documentItem) ? null : documentItem.Quantity,
                Unit = IsTextItemWithZeroQuantity(documentItem) ? null : documentItem.Unit,
                ItemTemplateType = documentItem.ItemTemplateType,
                RelationType = documentItem.RelationType
            };

            // Runs after the initializer, so whatever the extension sets on the PDF item is not
            // overwritten by the copied fields.
            documentItem.SetDocumentItemToPrintableRegistrationNumber(pdfDocumentItem);

            return pdfDocumentItem;
        }
        /// <summary>
        /// Checks if given <paramref name="documentItem"/> template type is <see cref="ItemTemplateTypeEnum.Text"/> and quantity is 0.
        /// </summary>
        /// <param name="documentItem">Document item.</param>
        /// <returns><c>true</c> if condition is met, otherwise <c>false</c>.</returns>
        private bool IsTextItemWithZeroQuantity(TDocumentItem documentItem)
        {
            // ItemTemplateType is stored as an int, so the enum is cast before comparing. A Text
            // item with 0 gives true, a Text item with 1.5 gives false, and a non-text item with 0
            // gives false.
            return documentItem.ItemTemplateType == (int)ItemTemplateTypeEnum.Text && documentItem.Quantity == 0m;
        }
    }
}
