/*
 * Feeds the data of a Document<TDocumentItem> to the PdfInvoiceItemTable layout base by overriding
 * its accessors. The constructor stores the invoice and the VAT rate list, resolves the sum
 * calculation service from the MvvmCross IoC container, and calls Init. Only after that does it
 * create the document calculation service. Rows come from PhPdfInvoiceHelper.GetDocumentItem,
 * which receives this instance's notPrintedChildItems list. Child flags therefore persist across
 * the rows of one table but start empty for each new table. Sums, including the SK variant, are
 * delegated to the sum calculation service.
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
    public class PhPdfInvoiceItemTable<TDocument, TDocumentItem> : PdfInvoiceItemTable
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
    {
        private readonly Document<TDocumentItem> invoice;
        private readonly List<VatRateItem> vatRateItems;
        private readonly PhPdfDocumentSumDataCalculationService<TDocumentItem> sumDataCalculation;
        private IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService;
        /// <summary>
        /// This list holds the Guids of parents whose children have mixed VAT. PhPdfInvoiceHelper
        /// adds to it and reads from it while rows are fetched.
        /// </summary>
        private List<Guid> notPrintedChildItems = new List<Guid>();

        public PhPdfInvoiceItemTable(Document<TDocumentItem> invoice, List<VatRateItem> vatRateItems, bool isNonVatPayer, float relativePositionY, PdfInvoice document, int offset, bool firstTable, Velsara.Pdf.Constants.LanguageTypeEnum language, bool isCashTransactionWithLiquidation) : base(relativePositionY, document, offset, firstTable, language, isCashTransactionWithLiquidation)
        {
            this.invoice = invoice;
            this.vatRateItems = vatRateItems;

            sumDataCalculation = MvvmCross.Mvx.IoCProvider.Resolve<PhPdfDocumentSumDataCalculationService<TDocumentItem>>();
            DocumentTypeParsed = document.DocumentTypeParsed;

            Init(isNonVatPayer);

            // This service is created after Init, so the field is still null while Init runs.
            documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(this.invoice);
        }

        /// <summary>
        /// The value is copied from the PdfInvoice in the constructor and cannot change afterwards.
        /// </summary>
        public override DocumentTypeEnum DocumentTypeParsed { get; }

        protected override string InvoiceText => invoice.Text ?? string.Empty;

        /// <summary>
        /// Only an IssuedOffer carries detail text; any other document yields an empty string.
        /// </summary>
        protected override string DetailText => invoice is DataModels.Documents.IssuedOffer offer
                    ? offer.DetailText
                    : string.Empty;

        protected override string DetailTextInEnglish => invoice is DataModels.Documents.IssuedOffer offer
                    ? offer.DetailTextInEnglish
                    : string.Empty;

        /// <summary>
        /// The currency is chosen by the PdfInvoice's flag rather than by the invoice itself. When
        /// the flag is set, the invoice is cast to IForeignCurrencyDocument.
        /// </summary>
        protected override decimal InvoiceTotalPriceWithVat => Document.IsInForeignCurrency ? ((IForeignCurrencyDocument)invoice).TotalPriceInForeignCurrency : invoice.TotalPriceWithVAT;

        protected override int InvoiceItemsCount => invoice.Items.Count;

        protected override bool HasAnyDocItemIncludedVat => invoice.Items.Any(x => x.PayVAT);

        /// <summary>
        /// Any nonzero percentage counts as a discount, negative ones included.
        /// </summary>
        protected override bool HasAnyDocItemDiscount => invoice.Items.Any(x => x.DiscountPercentage != decimal.Zero);

        protected override void SetPdfInvoiceSumData(PdfInvoiceSumData data)
        {
            sumDataCalculation.SetPdfInvoiceSumData(Document, invoice, data);
        }

        protected override PdfDocumentItem GetDocumentItem(int index)
        {
            // The shared list lets a child row see that an earlier call found mixed VAT under its
            // parent.
            return PhPdfInvoiceHelper.GetDocumentItem(invoice, index, IsStockItemChildPrintingAllowed, notPrintedChildItems, IsItemTemplateDescriptionPrinted);
        }

        protected override void SetPdfInvoiceSumDataForSk(PdfInvoiceSumData data)
        {
            // The SK sum is computed from all items against this table's VAT rate list.
            data.SumNotLiquidationVatFromItems = sumDataCalculation.CalculatePriceVatSumOfItemsForSk(Document, invoice.Items, vatRateItems);
        }

        protected override string GetVatRateValueByDocItemVatRate(int vatRate)
        {
            // Items are matched on VatSort and the first match wins. When nothing matches, an
            // empty string is returned.
            var vatRateItem = vatRateItems.Find(x => x.VatSort.Equals(vatRate));
            if (vatRateItem != null)
            {
                return vatRateItem.Value;
            }

            return "";
        }

        protected override decimal CalculatePriceWithoutVatFromPriceWithVat(decimal documentItemUnitPrice, int documentItemVatRate)
        {
            // A VAT-inclusive unit price is converted to a tax base using the first VAT rate item
            // whose VatSort equals the item's rate.
            return documentCalculationService.CalculateTaxBaseFromPriceWithVat(documentItemUnitPrice, vatRateItems.Find(x => x.VatSort.Equals(documentItemVatRate)));
        }
    }
}
