/*
 * Fills a printable receipt for documents with liquidations. After the base class has filled the
 * shared fields, it copies the payment symbols, the order number and the order and due dates. It
 * then adds a delivery address, bank account and cash register block when the document references
 * them. The bank account and cash register are loaded by guid through services resolved from the
 * MvvmCross IoC container. A reference that is absent, or that resolves to no entity, leaves that
 * block unassigned and the rest of the receipt is still filled.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public abstract class DocumentWithLiquidationsReceiptPrintService<TDocument, TDocumentItem, TLiquidation, TPrintableDocument> : AccountableDocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableDocument>
        where TDocument : DocumentWithLiquidations<TDocumentItem, TLiquidation>, IDocumentSymbols, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
        where TPrintableDocument : PrintableDocumentWithLiquidations, new()
    {
        protected override void FillPrintableDocument(TDocument document, TPrintableDocument printableDocument)
        {
            // The base fill runs first, so every assignment below comes after whatever it has set.
            base.FillPrintableDocument(document, printableDocument);

            printableDocument.SymConst = document.SymConst;
            printableDocument.SymVar = document.SymVar;
            printableDocument.NumberOrder = document.NumberOrder;
            printableDocument.DateOrder = document.DateOrder;
            printableDocument.DateDue = document.DateDue;

            FillDeliveryAddress(document, printableDocument);
            FillBankAccount(document, printableDocument);
            FillCashRegister(document, printableDocument);
        }

        private void FillDeliveryAddress(TDocument document, TPrintableDocument printableDocument)
        {
            // The block is built when the document has a linked address guid or holds an unlinked
            // address; with neither, PrintableFinalCustomer is not assigned.
            if(!document.DeliveryAddressGuid.HasValue && !document.HasUnlinkedDeliveryAddress)
            {
                return;
            }

            // Each text field goes through EmptyIfNull. The country is turned into display text
            // from the country code using CurrentCultureInfo.
            printableDocument.PrintableFinalCustomer = new PrintableFinalCustomer
            {
                CompanyName = document.DeliveryCompanyName.EmptyIfNull(),
                Division = document.DeliveryDivision.EmptyIfNull(),
                Name = document.DeliveryName.EmptyIfNull(),
                Street = document.DeliveryStreet.EmptyIfNull(),
                Zip = document.DeliveryZIP.EmptyIfNull(),
                City = document.DeliveryCity.EmptyIfNull(),
                CountryText = CurrentCultureInfo.GetCountryTextByCultureInfoAndCountryCode(document.DeliveryCountry),
                Email = document.DeliveryEmail.EmptyIfNull(),
                Phone = document.DeliveryPhone.EmptyIfNull()
            };
        }

        private void FillBankAccount(TDocument document, TPrintableDocument printableDocument)
        {
            if (document.BankAccountGuid.IsNullOrEmpty())
            {
                return;
            }

            // .Value is read only after the guid has passed the IsNullOrEmpty check above.
            BankAccount bankAccount = Mvx.IoCProvider.Resolve<BankAccountService>().GetEntity(document.BankAccountGuid.Value);

            // A guid that resolves to no bank account leaves PrintableBankAccount unassigned
            // rather than stopping the fill.
            if (bankAccount == null)
            {
                return;
            }

            printableDocument.PrintableBankAccount = new PrintableBankAccount
            {
                Name = bankAccount.Name.EmptyIfNull(),
                AccountNo = bankAccount.AccountNo.EmptyIfNull(),
                BankCode = bankAccount.BankCode.EmptyIfNull(),
                Swift = bankAccount.SWIFT.EmptyIfNull(),
                BankName = bankAccount.BankName.EmptyIfNull(),
                Iban = bankAccount.IBAN.EmptyIfNull()
            };
        }

        private void FillCashRegister(TDocument document, TPrintableDocument printableDocument)
        {
            if (document.CashRegisterGuid.IsNullOrEmpty())
            {
                return;
            }

            CashRegister cashRegister = Mvx.IoCProvider.Resolve<CashRegisterService>().GetEntity(document.CashRegisterGuid.Value);

            if (cashRegister == null)
            {
                return;
            }

            // Unlike the other blocks, Name and Code are copied as stored, without EmptyIfNull.
            printableDocument.PrintableCashRegister = new PrintableCashRegister
            {
                Name = cashRegister.Name,
                Code = cashRegister.Code
            };
        }

    }
}
