/*
 * Shares issued invoices. The bill-of-delivery report wraps the invoice, and the ISDOC override
 * produces a file through the invoice ISDOC generator. That file is attached only on the default
 * sharing path under the Czech locale. Amount to pay, the QR code and the payment email text come
 * from the liquidation-aware base.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.IssuedInvoices;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Isdoc.Generators;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class IssuedInvoiceSharingService : DocumentWithLiquidationsSharingServiceBase<IssuedInvoice, IssuedInvoiceItem,
    IssuedInvoiceLiquidation, IssuedInvoiceBillOfDeliveryPdfReport>
{
    public override IssuedInvoiceBillOfDeliveryPdfReport GetData(IssuedInvoice issuedInvoice)
    {
        return new IssuedInvoiceBillOfDeliveryPdfReport
        {
            Data = issuedInvoice
        };
    }

    protected override async Task<FileDetailInfo> GenerateIsDocDocument(IssuedInvoice document)
    {
        var isdocGeneratorService = Mvx.IoCProvider.Resolve<InvoiceIsdocGeneratorService>();
        return await isdocGeneratorService.SaveIsdocToFile(document);
    }
}
