/*
 * Builds bill-of-delivery PDFs for issued invoices through a generic base that works for any
 * document derived from IssuedInvoiceBase. The base stores the document and calls InitAndCreatePdf
 * in its own constructor, so the concrete invoice class only fixes the type arguments. Order
 * number and order date come from the stored document.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.IssuedInvoices
{
    /// <summary>
    /// Binds the generic base to plain issued invoices; the PDF is already created by the time this
    /// constructor body runs.
    /// </summary>
    public class PhPdfIssuedInvoiceBillOfDelivery : PhPdfIssuedInvoiceBillOfDeliveryBase<IssuedInvoice, IssuedInvoiceItem>
    {
        public PhPdfIssuedInvoiceBillOfDelivery(IssuedInvoice document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) 
            : base(document, company, context, pdfAdditionalData, language)
        {
        }
    }

    public class PhPdfIssuedInvoiceBillOfDeliveryBase<TDocument, TDocumentItem> : PhPdfBillOfDeliveryBase<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
        private readonly TDocument issuedInvoice;

        /// <summary>
        /// A missing order number prints as an empty string.
        /// </summary>
        public override string CisloObjednavky => issuedInvoice.NumberOrder ?? string.Empty;

        public override string DenObjednavky
        {
            get
            {
                if (issuedInvoice.DateOrder.HasValue)
                {
                    // A fixed pattern with literal dots, giving a two-digit day and month and a
                    // four-digit year whatever the current culture.
                    return issuedInvoice.DateOrder.Value.ToString("dd.MM.yyyy");
                }

                return "";
            }
        }

        public PhPdfIssuedInvoiceBillOfDeliveryBase(TDocument document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) 
            : base(document, company, context, pdfAdditionalData, language)
        {
            this.issuedInvoice = document;
            // Creating the PDF here means subclasses keep empty constructor bodies, since a second
            // InitAndCreatePdf call would build the PDF again.
            InitAndCreatePdf();
        }
    }
}
