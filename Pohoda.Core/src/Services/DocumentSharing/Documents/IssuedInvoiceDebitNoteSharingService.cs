/*
 * Shares issued debit notes through the liquidation-aware base, wrapping each note in its
 * bill-of-delivery report. Amount to pay, the QR code and the payment email text come from the
 * base, with no ISDOC file.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceDebitNote;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class IssuedInvoiceDebitNoteSharingService : DocumentWithLiquidationsSharingServiceBase<IssuedInvoiceDebitNote,
    IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteLiquidation,
    IssuedInvoiceDebitNoteBillOfDeliveryPdfReport>
{
    public override IssuedInvoiceDebitNoteBillOfDeliveryPdfReport GetData(IssuedInvoiceDebitNote document)
    {
        return new IssuedInvoiceDebitNoteBillOfDeliveryPdfReport
        {
            Data = document
        };
    }
}
