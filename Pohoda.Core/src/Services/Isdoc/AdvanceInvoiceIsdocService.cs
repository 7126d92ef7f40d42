/*
 * Specializes the accountable ISDOC export for advance invoices. They are exported as the proforma
 * document type, and VAT applicability is reported as unsupported and as false for every document,
 * whatever its contents.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Isdoc.DataModels;

namespace Pohoda.Core.Services.Isdoc
{
    public class AdvanceInvoiceIsdocService : AccountableIsdocService<AdvanceInvoice, AdvanceInvoiceItem>
    {
        public override bool IsVatApplicableSupported => false;

        protected override DocumentTypeType GetDocumentType()
        {
            return DocumentTypeType.Proforma;
        }

        protected override bool GetVATApplicableForDocument(AdvanceInvoice advanceInvoice)
        {
            return false;
        }
    }
}
