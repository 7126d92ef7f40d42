using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.Models.Documents;
using Velsara.Print.Models.Interfaces;
using Velsara.Print.Managers;

namespace Velsara.Print.Managers
{
    /// <summary>
    /// Withdrawal slip; differs from the shared slip layout only in its title.
    /// </summary>
    public class SaleVoucherWithdrawalPrintManager<TPrintableSaleVoucher> : SaleVoucherDepositOrWithdrawalPrintManagerBase<TPrintableSaleVoucher> where TPrintableSaleVoucher : PrintableSaleVoucher, IPrintableSaleVoucher
    {
        public SaleVoucherWithdrawalPrintManager(PrintableTablePrintDataGenerator dataGenerator) 
            : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(TPrintableSaleVoucher document)
        {
            return GetLocalizedString("CashWithdrawalNumber");
        }
    }

}
