/*
 * Prepares an invoice for receipt printing. The base class first fills the fields shared by
 * accountable documents. The invoice's symbols, order data and dates are then copied over, and
 * optional delivery-address, bank-account and cash-register blocks are attached. Bank accounts and
 * cash registers are looked up through services resolved from the IoC container. When a reference
 * is missing or its lookup returns null, that block is not set.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services;
using Velsara.Print.Managers;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Common.Extensions;
using MvvmCross;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class InvoiceReceiptPrintService : AccountableDocumentReceiptPrintService<Invoice, InvoiceItem, PrintableInvoice>
    {
        protected override IPrintManager<PrintableInvoice> CreatePrintManager(Invoice invoice)
        {
            return new InvoicePrintManager();
        }

        protected override void FillPrintableDocument(Invoice invoice, PrintableInvoice printableInvoice)
        {
            // Base fields are filled first, so if any fields overlap, the invoice-specific values
            // written afterwards win.
            base.FillPrintableDocument(invoice, printableInvoice);

            FillPrintableInvoice(invoice, printableInvoice);
        }

        private void FillPrintableInvoice(Invoice invoice, PrintableInvoice printableInvoice)
        {
            printableInvoice.SymConst = invoice.SymConst;
            printableInvoice.SymVar = invoice.SymVar;
            printableInvoice.NumberOrder = invoice.NumberOrder;
            printableInvoice.DateOrder = invoice.DateOrder;
            // Requires a due date, because reading Value on an empty nullable throws
            // InvalidOperationException.
            printableInvoice.DateDue = invoice.DateDue!.Value;
            printableInvoice.DateTax = invoice.DateTax;

            FillPrintableInvoiceByDeliveryAddress(invoice, printableInvoice);
            FillPrintableInvoiceByBankAccount(invoice, printableInvoice);
            FillPrintableInvoiceByCashRegister(invoice, printableInvoice);
        }

        private void FillPrintableInvoiceByDeliveryAddress(Invoice invoice, PrintableInvoice printableInvoice)
        {
            // A final-customer block is built when the invoice links a delivery address or has an
            // unlinked one. With neither, the printable invoice gets no final-customer block from
            // this method.
            if (!invoice.DeliveryAddressGuid.HasValue && !invoice.HasUnlinkedDeliveryAddress)
                return;

            // The fields come from the invoice's own delivery columns, not from a linked address
            // entity, so the printed address is whatever the invoice stores.
            printableInvoice.PrintableFinalCustomer = new PrintableFinalCustomer
            {
                CompanyName = invoice.DeliveryCompanyName.EmptyIfNull(),
                Division = invoice.DeliveryDivision.EmptyIfNull(),
                Name = invoice.DeliveryName.EmptyIfNull(),
                Street = invoice.DeliveryStreet.EmptyIfNull(),
                Zip = invoice.DeliveryZIP.EmptyIfNull(),
                City = invoice.DeliveryCity.EmptyIfNull(),
                CountryText = invoice.DeliveryCountryText.EmptyIfNull(),
                Email = invoice.DeliveryEmail.EmptyIfNull(),
                Phone = invoice.DeliveryPhone.EmptyIfNull()
            };
        }

        private void FillPrintableInvoiceByBankAccount(Invoice invoice, PrintableInvoice printableInvoice)
        {
            // Returns early when no bank account is referenced, so the lookup below runs only when
            // a Guid value is present.
            if (invoice.BankAccountGuid.IsNullOrEmpty())
                return;

            var bankAccount = Mvx.IoCProvider.Resolve<BankAccountService>().GetEntity(invoice.BankAccountGuid.Value);
            // A referenced bank account that the service cannot find is handled like no reference
            // at all, and no bank block is printed.
            if (bankAccount is null)
                return;

            printableInvoice.PrintableBankAccount = new PrintableBankAccount
            {
                Name = bankAccount.Name.EmptyIfNull(),
                AccountNo = bankAccount.AccountNo.EmptyIfNull(),
                BankCode = bankAccount.BankCode.EmptyIfNull(),
                Swift = bankAccount.SWIFT.EmptyIfNull(),
                BankName = bankAccount.BankName.EmptyIfNull(),
                Iban = bankAccount.IBAN.EmptyIfNull()
            };
        }

        private void FillPrintableInvoiceByCashRegister(Invoice invoice, PrintableInvoice printableInvoice)
        {
            // Same early exit as for bank accounts: no cash register reference means no lookup and
            // no cash register block.
            if (invoice.CashRegisterGuid.IsNullOrEmpty())
                return;

            var cashRegister = Mvx.IoCProvider.Resolve<CashRegisterService>().GetEntity(invoice.CashRegisterGuid.Value);
            if (cashRegister is null)
                return;
            
            // Unlike the other blocks, Name and Code are copied as they are, with no EmptyIfNull,
            // so null values pass through to the printable cash register.
            printableInvoice.PrintableCashRegister = new PrintableCashRegister
            {
                Name = cashRegister.Name,
                Code = cashRegister.Code
            };
        }
    }
}
