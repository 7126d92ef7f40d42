/*
 * Shares issued corrective tax documents, wrapping each one in its bill-of-delivery report.
 * Because it derives from the liquidation base, it also gets the amount-to-pay lookup, the QR code
 * decision and the payment block in the email text. It adds no ISDOC file.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class
    IssuedInvoiceCorrectiveTaxDocumentSharingService : DocumentWithLiquidationsSharingServiceBase<
        IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem,
        IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReport>
{
    public override IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReport GetData(
        IssuedInvoiceCorrectiveTaxDocument issuedInvoice)
    {
        return new IssuedInvoiceCorrectiveTaxDocumentBillOfDeliveryPdfReport
        {
            Data = issuedInvoice
        };
    }
}
