/*
 * Extends the accountable document receipt print with fields for documents that carry liquidations
 * and payment symbols. After the base fill it copies the symbols, order number and dates. It then
 * adds optional delivery address, bank account and cash register blocks, and leaves each block
 * unset when its source is missing. Bank accounts and cash registers are looked up through
 * services from the MvvmCross container.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public abstract class DocumentWithLiquidationsReceiptPrintService<TDocument, TDocumentItem, TPrintableDocument>
        : AccountableDocumentReceiptPrintService<TDocument, TDocumentItem, TPrintableDocument>
        where TDocument : Pohoda.Core.DataModels.DocumentWithLiquidations<TDocumentItem>, Pohoda.Core.DataModels.Documents.IDocumentSymbols, new()
        where TDocumentItem : Pohoda.Core.DataModels.DocumentItem, new()
        where TPrintableDocument : Velsara.Print.Models.Documents.PrintableDocumentWithLiquidations, new()
    {

        /// <summary>
        /// The base fill runs first, so the generic header, items and company block are in place
        /// before the liquidation-specific fields are added.
        /// </summary>
        protected override void FillPrintableDocument(TDocument document, TPrintableDocument printableDocument)
        {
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

        /// <summary>
        /// Skipped unless the document has a linked delivery address Guid or an unlinked delivery
        /// address. Null text fields print as empty strings, and the country text is resolved from
        /// the delivery country code in the current print culture.
        /// </summary>
        private void FillDeliveryAddress(TDocument document, TPrintableDocument printableDocument)
        {
            if (!document.DeliveryAddressGuid.HasValue && !document.HasUnlinkedDeliveryAddress)
            {
                return;
            }

            printableDocument.PrintableFinalCustomer = new PrintableFinalCustomer()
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

        /// <summary>
        /// Three exits leave PrintableBankAccount unset: the document lacks IBankAccountSupport,
        /// its account Guid is null or empty, or no account is found for that Guid.
        /// </summary>
        private void FillBankAccount(TDocument document, TPrintableDocument printableDocument)
        {
            if (!(document is IBankAccountSupport bankAccountSupportDocument))
            {
                return;
            }

            if (bankAccountSupportDocument.BankAccountGuid.IsNullOrEmpty())
            {
                return;
            }

            // The account is loaded by Guid at print time, so the printed details are the stored
            // account's current values.
            var bankAccount =  Mvx.IoCProvider.Resolve<BankAccountService>().GetEntity(bankAccountSupportDocument.BankAccountGuid.Value);

            if (bankAccount == null)
            {
                return;
            }

            printableDocument.PrintableBankAccount = new PrintableBankAccount()
            {
                Name = bankAccount.Name.EmptyIfNull(),
                AccountNo = bankAccount.AccountNo.EmptyIfNull(),
                BankCode = bankAccount.BankCode.EmptyIfNull(),
                Swift = bankAccount.SWIFT.EmptyIfNull(),
                BankName = bankAccount.BankName.EmptyIfNull(),
                Iban = bankAccount.IBAN.EmptyIfNull()
            };

        }

        /// <summary>
        /// Same pattern as the bank account: no Guid or no cash register found leaves
        /// PrintableCashRegister unset.
        /// </summary>
        private void FillCashRegister(TDocument document, TPrintableDocument printableDocument)
        {
            if (document.CashRegisterGuid.IsNullOrEmpty())
            {
                return;
            }
            var cashRegister =  Mvx.IoCProvider.Resolve<CashRegisterService>().GetEntity(document.CashRegisterGuid.Value);

            if (cashRegister == null)
            {
                return;
            }

            // Name and code are copied as they are, without the empty-string fallback used for the
            // other blocks.
            printableDocument.PrintableCashRegister = new PrintableCashRegister()
            {
                Name = cashRegister.Name,
                Code = cashRegister.Code
            };
        }

    }
}
