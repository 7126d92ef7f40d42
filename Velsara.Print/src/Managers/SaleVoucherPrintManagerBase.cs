/*
 * Shared base for sale voucher printouts; it supplies the tax date from the document. Reading
 * DateTax.Value requires the tax date to be set, otherwise InvalidOperationException is thrown.
 */
using System;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public abstract class SaleVoucherPrintManagerBase<TPrintableSaleVoucher> : AccountableDocumentPrintManager<TPrintableSaleVoucher> where TPrintableSaleVoucher : PrintableSaleVoucher
    {
        protected SaleVoucherPrintManagerBase(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }
        protected override DateTimeOffset GetDateTax(TPrintableSaleVoucher document)
        {
            return document.DateTax.Value;
        }
    }
}
