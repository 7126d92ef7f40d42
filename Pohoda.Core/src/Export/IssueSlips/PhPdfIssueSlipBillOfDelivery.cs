/*
 * Supplies the issue-slip-specific order number and order date for a bill-of-delivery PDF and
 * leaves everything else to the shared base. The field is set before InitAndCreatePdf runs, so the
 * overrides can already read the document.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.IssueSlips
{
    public class PhPdfIssueSlipBillOfDelivery : PhPdfBillOfDeliveryBase<IssueSlip, IssueSlipItem>
    {
        private readonly IssueSlip issueSlip;

        public PhPdfIssueSlipBillOfDelivery(IssueSlip issueSlip, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) 
            : base(issueSlip, company, context, pdfAdditionalData, language)
        {
            this.issueSlip = issueSlip;
            InitAndCreatePdf();
        }

        /// <summary>
        /// A missing order number prints as an empty string.
        /// </summary>
        public override string CisloObjednavky => issueSlip.NumberOrder ?? string.Empty;

        public override string DenObjednavky
        {
            get
            {
                // Uses the current culture's short date pattern; without an order date the field
                // is empty.
                if (issueSlip.DateOrder.HasValue)
                {
                    return issueSlip.DateOrder.Value.ToShortDateString();
                }

                return string.Empty;
            }
        }
    }
}
