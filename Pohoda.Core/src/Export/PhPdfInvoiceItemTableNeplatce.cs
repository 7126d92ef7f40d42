/*
 * Supplies the data of a Document<TDocumentItem> to the PdfInvoiceItemTableNeplatce layout base,
 * with the same overrides as the PdfInvoiceItemTable adapter. Unlike that adapter, its constructor
 * takes no cash-liquidation flag. The constructor keeps the invoice and the VAT rates, resolves
 * the sum service through the MvvmCross IoC container, runs Init, and then builds the document
 * calculation service. Each row is produced by PhPdfInvoiceHelper.GetDocumentItem with this
 * table's own notPrintedChildItems list, so the child flags last for one table.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Velsara.Common.Constants.Enums;
using Velsara.Pdf.Model;
using Velsara.Pdf.PDF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Export
{
    public class PhPdfInvoiceItemTableNeplatce<TDocument, TDocumentItem> : PdfInvoiceItemTableNeplatce
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        private readonly Document<TDocumentItem> invoice;
        private readonly List<VatRateItem> vatRateItems;
        private readonly PhPdfDocumentSumDataCalculationService<TDocumentItem> sumDataCalculation;
        private IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService;
        /// <summary>
        /// This list collects the Guids of parents whose children differ in VAT. It is filled and
        /// checked by PhPdfInvoiceHelper as rows are produced.
        /// </summary>
        private List<Guid> notPrintedChildItems = new List<Guid>();

        public PhPdfInvoiceItemTableNeplatce(Document<TDocumentItem> invoice, List<VatRateItem> vatRateItems, bool isNonVatPayer, float relativePositionY, PdfInvoice document, int offset, bool firstTable, Velsara.Pdf.Constants.LanguageTypeEnum language) : base(relativePositionY, document, offset, firstTable, language)
        {
            this.invoice = invoice;
            this.vatRateItems = vatRateItems;

            sumDataCalculation = MvvmCross.Mvx.IoCProvider.Resolve<PhPdfDocumentSumDataCalculationService<TDocumentItem>>();
            DocumentTypeParsed = document.DocumentTypeParsed;

            Init(isNonVatPayer);

            // This field stays null until Init has finished.
            documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(this.invoice);
        }

        /// <summary>
        /// The value is taken from the PdfInvoice once, in the constructor.
        /// </summary>
        public override DocumentTypeEnum DocumentTypeParsed { get; }

        protected override string InvoiceText => invoice.Text ?? string.Empty;

        /// <summary>
        /// Detail text exists only on an IssuedOffer; other documents give an empty string.
        /// </summary>
        protected override string DetailText => invoice is DataModels.Documents.IssuedOffer offer
                    ? offer.DetailText
                    : string.Empty;

        protected override string DetailTextInEnglish => invoice is DataModels.Documents.IssuedOffer offer
                    ? offer.DetailTextInEnglish
                    : string.Empty;

        /// <summary>
        /// The PdfInvoice's IsInForeignCurrency decides between the two totals. The foreign branch
        /// casts the invoice to IForeignCurrencyDocument.
        /// </summary>
        protected override decimal InvoiceTotalPriceWithVat => Document.IsInForeignCurrency ? ((IForeignCurrencyDocument)invoice).TotalPriceInForeignCurrency : invoice.TotalPriceWithVAT;

        protected override int InvoiceItemsCount => invoice.Items.Count;

        protected override bool HasAnyDocItemIncludedVat => invoice.Items.Any(x => x.PayVAT);

        /// <summary>
        /// A discount is any percentage other than zero, including negative values.
        /// </summary>
        protected override bool HasAnyDocItemDiscount => invoice.Items.Any(x => x.DiscountPercentage != decimal.Zero);

        protected override void SetPdfInvoiceSumData(PdfInvoiceSumData data)
        {
            sumDataCalculation.SetPdfInvoiceSumData(Document, invoice, data);
        }

        protected override PdfDocumentItem GetDocumentItem(int index)
        {
            // This table's list is passed through so that flags set for a parent reach its later
            // child rows.
            return PhPdfInvoiceHelper.GetDocumentItem(invoice, index, IsStockItemChildPrintingAllowed, notPrintedChildItems, IsItemTemplateDescriptionPrinted);
        }

        protected override void SetPdfInvoiceSumDataForSk(PdfInvoiceSumData data)
        {
            // The SK sum covers every invoice item and uses this table's VAT rate list.
            data.SumNotLiquidationVatFromItems = sumDataCalculation.CalculatePriceVatSumOfItemsForSk(Document, invoice.Items, vatRateItems);
        }

        protected override string GetVatRateValueByDocItemVatRate(int vatRate)
        {
            // The lookup is on VatSort and takes the first hit; with no hit, an empty string is
            // returned.
            var vatRateItem = vatRateItems.Find(x => x.VatSort.Equals(vatRate));
            if (vatRateItem != null)
            {
                return vatRateItem.Value;
            }

            return "";
        }

        protected override decimal CalculatePriceWithoutVatFromPriceWithVat(decimal documentItemUnitPrice, int documentItemVatRate)
        {
            // The tax base is derived from the VAT-inclusive unit price with the first VAT rate
            // item whose VatSort matches the given rate.
            return documentCalculationService.CalculateTaxBaseFromPriceWithVat(documentItemUnitPrice, vatRateItems.Find(x => x.VatSort.Equals(documentItemVatRate)));
        }
    }
}
