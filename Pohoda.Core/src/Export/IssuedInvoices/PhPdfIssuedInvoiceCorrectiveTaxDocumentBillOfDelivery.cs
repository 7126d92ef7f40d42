/*
 * Binds the corrective tax document, credit note and debit note to the generic issued-invoice
 * bill-of-delivery base, which stores the document and creates the PDF in its constructor. All
 * three use IssuedInvoiceCorrectiveTaxDocumentItem as their item type, and each inherits order
 * number and order date from the base.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.IssuedInvoices
{
    public class PhPdfIssuedInvoiceCorrectiveTaxDocumentBillOfDelivery : PhPdfIssuedInvoiceBillOfDeliveryBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public PhPdfIssuedInvoiceCorrectiveTaxDocumentBillOfDelivery(IssuedInvoiceCorrectiveTaxDocument document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) : 
            base(document, company, context, pdfAdditionalData, language)
        {
        }
    }

    /// <summary>
    /// The credit note shares the corrective tax document's item type.
    /// </summary>
    public class PhPdfIssuedInvoiceCreditNoteBillOfDelivery : PhPdfIssuedInvoiceBillOfDeliveryBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public PhPdfIssuedInvoiceCreditNoteBillOfDelivery(IssuedInvoiceCreditNote document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) : 
            base(document, company, context, pdfAdditionalData, language)
        {
        }
    }

    /// <summary>
    /// The debit note shares the corrective tax document's item type too.
    /// </summary>
    public class PhPdfIssuedInvoiceDebitNoteBillOfDelivery : PhPdfIssuedInvoiceBillOfDeliveryBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public PhPdfIssuedInvoiceDebitNoteBillOfDelivery(IssuedInvoiceDebitNote document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) : 
            base(document, company, context, pdfAdditionalData, language)
        {
        }
    }
}
