/*
 * Shares issued credit notes through the liquidation-aware base, wrapping each note in its
 * bill-of-delivery report. Amount to pay, the QR code and the payment email text come from the
 * base, and no ISDOC file is produced.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCreditNote;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class IssuedInvoiceCreditNoteSharingService : DocumentWithLiquidationsSharingServiceBase<IssuedInvoiceCreditNote,
    IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCreditNoteLiquidation,
    IssuedInvoiceCreditNoteBillOfDeliveryPdfReport>
{
    public override IssuedInvoiceCreditNoteBillOfDeliveryPdfReport GetData(IssuedInvoiceCreditNote document)
    {
        return new IssuedInvoiceCreditNoteBillOfDeliveryPdfReport
        {
            Data = document
        };
    }
}
