/*
 * Prints a cash deposit document. It keeps the whole deposit/withdrawal layout of its base class
 * and only sets the title to the localized cash deposit number label.
 */
using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.Models.Interfaces;
using Velsara.Print.Models.Documents;
using Velsara.Print.Managers;

namespace Velsara.Print.Managers
{
    public class SaleVoucherDepositPrintManager<TPrintableSaleVoucher> : SaleVoucherDepositOrWithdrawalPrintManagerBase<TPrintableSaleVoucher> where TPrintableSaleVoucher : PrintableSaleVoucher, IPrintableSaleVoucher
    {
        public SaleVoucherDepositPrintManager(PrintableTablePrintDataGenerator dataGenerator) 
            : base(dataGenerator)
        {
        }

        protected override string GetDocumentName(TPrintableSaleVoucher document)
        {
            return GetLocalizedString("CashDepositNumber");
        }
    }

}
