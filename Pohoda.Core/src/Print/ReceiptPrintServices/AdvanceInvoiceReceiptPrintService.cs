using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    /// <summary>
    /// Print service for advance invoice.
    /// </summary>
    public class AdvanceInvoiceReceiptPrintService : DocumentWithLiquidationsReceiptPrintService<AdvanceInvoice, AdvanceInvoiceItem, PrintableAdvanceInvoice>
    {
        /// <summary>
        /// Creates print manager for advance invoice.
        /// </summary>
        /// <param name="advanceInvoice">Advance invoice.</param>
        /// <returns>Instance of print manager according to application locale.</returns>
        protected override IPrintManager<PrintableAdvanceInvoice> CreatePrintManager(AdvanceInvoice advanceInvoice)
        {
            // The manager comes from the IoC container, so AdvanceInvoicePrintManager has to be
            // registered there; the document argument is not used.
            return MvvmCross.Mvx.IoCProvider.Resolve<AdvanceInvoicePrintManager>();
        }
    }
}
