/*
 * Shares invoices through the sharing base for documents with liquidations. The PDF report data is
 * a new bill of delivery report that wraps the invoice. The ISDOC file comes from the invoice
 * ISDOC generator, resolved from the MvvmCross IoC container, and its saved file info is returned.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Print.Pdf.ReportInfos.Invoices;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Isdoc.Generators;
using MvvmCross;

namespace Pohoda.Core.Services.DocumentSharing.Documents
{
    public class InvoiceSharingService : DocumentWithLiquidationsSharingServiceBase<Invoice, InvoiceItem, InvoiceLiquidation,
        InvoiceBillOfDeliveryPdfReport>
    {
        public override InvoiceBillOfDeliveryPdfReport GetData(Invoice invoice)
        {
            return new InvoiceBillOfDeliveryPdfReport{Data = invoice};
        }

        protected override async Task<FileDetailInfo> GenerateIsDocDocument(Invoice document)
        {
            return await Mvx.IoCProvider.Resolve<InvoiceIsdocGeneratorService>().SaveIsdocToFile(document);
        }
    }
}
