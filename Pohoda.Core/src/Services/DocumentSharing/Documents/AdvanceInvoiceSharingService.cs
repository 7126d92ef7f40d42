/*
 * Shares advance invoices. Its bill-of-delivery report wraps the invoice directly, and it supplies
 * an ISDOC file, which the default sharing path attaches only under the Czech locale. Amount to
 * pay, the QR code and the payment email text come from the liquidation-aware base.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.AdvanceInvoice;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Isdoc.Generators;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class AdvanceInvoiceSharingService : DocumentWithLiquidationsSharingServiceBase<AdvanceInvoice,
    AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceBillOfDeliveryPdfReport>
{
    public override AdvanceInvoiceBillOfDeliveryPdfReport GetData(AdvanceInvoice advanceInvoice)
    {
        return new AdvanceInvoiceBillOfDeliveryPdfReport
        {
            Data = advanceInvoice
        };
    }

    protected override async Task<FileDetailInfo> GenerateIsDocDocument(AdvanceInvoice document)
    {
        var isdocGeneratorService = Mvx.IoCProvider.Resolve<AdvanceInvoiceIsdocGeneratorService>();
        return await isdocGeneratorService.SaveIsdocToFile(document);
    }
}
