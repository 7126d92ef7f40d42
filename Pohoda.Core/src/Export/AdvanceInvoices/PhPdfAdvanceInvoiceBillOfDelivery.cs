/*
 * Supplies the advance-invoice-specific order number and order date for a bill-of-delivery PDF and
 * leaves everything else to the shared base. The document is stored before InitAndCreatePdf runs,
 * so the overrides already have it during PDF creation.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.AdvanceInvoices
{
    public class PhPdfAdvanceInvoiceBillOfDelivery : PhPdfBillOfDeliveryBase<AdvanceInvoice, AdvanceInvoiceItem>
    {
        private readonly AdvanceInvoice advanceInvoice;

        public PhPdfAdvanceInvoiceBillOfDelivery(AdvanceInvoice advanceInvoice, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) 
            : base(advanceInvoice, company, context, pdfAdditionalData, language)
        {
            this.advanceInvoice = advanceInvoice;
            InitAndCreatePdf();
        }

        /// <summary>
        /// A missing order number prints as an empty string.
        /// </summary>
        public override string CisloObjednavky => advanceInvoice.NumberOrder ?? string.Empty;

        public override string DenObjednavky
        {
            get
            {
                // ToShortDateString follows the current culture's short date pattern; without an
                // order date the field is empty.
                if (advanceInvoice.DateOrder.HasValue)
                {
                    return advanceInvoice.DateOrder.Value.ToShortDateString();
                }

                return string.Empty;
            }
        }
    }
}
