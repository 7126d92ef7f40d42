/*
 * Declares fiscal receipt printing for sale vouchers, where each call returns a print processing
 * result for the voucher. The two Handle variants take the same flags for automatic printing and
 * for skipping the automatic-print check, which default to false and true.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Services.ViewModelServices
{
    public interface IEkasaViewModelService
    {
        Task<DocumentPrintProcessingResult<SaleVoucher>> HandleEkasaDocumentPrintReceiptWithSynchronizationControl(SaleVoucher saleVoucher, bool isAutomatically = false, bool skipAutomaticPrintCheck = true);

        Task<DocumentPrintProcessingResult<SaleVoucher>> HandleEkasaDocumentPrintReceipt(SaleVoucher saleVoucher, bool isAutomatically = false, bool skipAutomaticPrintCheck = true);

        Task<DocumentPrintProcessingResult<SaleVoucher>> PrintFiscalDocumentAutomatically(SaleVoucher saleVoucher);
    }
}
