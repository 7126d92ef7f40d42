/*
 * Builds and clones cash-register transactions (CashTransaction) on top of the
 * accountable-document factory, filling in company text, payment type, cash register, dates and
 * currency. Instantiate takes the base document and sets its accounting, payment and tax dates to
 * its Date. Cloning runs in two stages: CloneDocumentInstance copies fields and items through
 * CashTransactionItemFactory, then SpecificClone resets dates and foreign-currency data, but only
 * if the base step succeeded. The register for a clone comes from two steps:
 * GetDocumentRelevantCashRegisterList keeps registers matching the document's currency, and
 * DetermineDocumentCashRegister rejects a foreign-currency clone that has no fitting register. All
 * lookups read shared state from App.Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
    public class CashTransactionFactory : AccountableDocumentFactory<CashTransaction, CashTransactionItem>
    {
        /// <summary>
        /// Returns the same instance it was given; the text is left unchanged when there is no item
        /// or no session company.
        /// </summary>
        protected override CashTransaction LoadText(CashTransaction item)
        {
            if (item == null)
            {
                return item;
            }

            if (App.Session?.Company == null)
            {
                return item;
            }

            item.Text = App.Session.Company.CashRegisterText;
            return item;
        }

        /// <summary>
        /// PaymentType is set to "cash" before any of the early returns, so it is set even when no
        /// company exists or no register is needed; a register is assigned only when
        /// IsCashRegisterRequired is true.
        /// </summary>
        protected async override Task SetPaymentTypeInfo(CashTransaction item)
        {
            if (item == null)
            {
                return;
            }

            item.PaymentType = "cash";

            if (App.Session?.Company == null)
            {
                return;
            }

            if (!item.IsCashRegisterRequired())
            {
                return;
            }

            // Once a register is required, a missing register list raises an exception instead of
            // leaving the register empty.
            if (App.Session?.CashRegisters == null)
            {
                throw new NullReferenceException("App.Session.CashRegisters nesmí být null.");
            }

            // The user's default register is used when the user has one; if it is not found or not
            // usable, the company default is not tried and CashRegisterGuid keeps its previous
            // value. A register qualifies only if it is offered and not cancelled by the document
            // date. The comparison is strictly greater, so a register cancelled on the document's
            // own day is rejected.
            CashRegister cashRegister = null;
            if (App.Session.UserInfo != null && App.Session.UserInfo.DefaultCashRegisterGuid.HasValue)
            {
                cashRegister = App.Session.CashRegisters.FirstOrDefault(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
            }
            else
            {
                cashRegister = App.Session.CashRegisters.FirstOrDefault(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
            }

            if (cashRegister != null)
            {
                item.CashRegisterGuid = cashRegister.Guid;
            }
        }

        public async override Task<CashTransaction> Instantiate()
        {
            CashTransaction cashTransaction = await base.Instantiate();
            // A new cash transaction starts with its accounting, payment and tax dates all equal
            // to its document date.
            cashTransaction.DateAccounting = cashTransaction.Date;
            cashTransaction.DatePayment = cashTransaction.Date;
            cashTransaction.DateTax = cashTransaction.Date;

            return cashTransaction;
        }

        /// <summary>
        /// Empty override, so this base factory step does nothing for cash transactions.
        /// </summary>
        protected override void LoadSymVar(ref CashTransaction document)
        {
        }

        protected override async Task<CashTransaction> CloneDocumentInstance(CashTransaction document)
        {
            CashTransaction clone = await base.CloneDocumentInstance(document);
            clone.DateTax = document.DateTax;
            clone.DatePayment = document.DatePayment;
            clone.TransactionType = document.TransactionType;
            // The clone gets a new, empty item list, which CloneDocumentItemsInstance then fills,
            // so it does not reuse the original's list object.
            clone.Items = new List<CashTransactionItem>();
            await this.CloneDocumentItemsInstance(document, clone);
            return clone;
        }

        protected override async Task<CommonOperationResult> SpecificClone(CashTransaction clone, CashTransaction originalDocument)
        {
            // If the base step fails, that result is returned at once and dates and currency are
            // left untouched. On success, the payment and tax dates copied in
            // CloneDocumentInstance are overwritten with the clone's own Date.
            CommonOperationResult result = await base.SpecificClone(clone, originalDocument);
            if (!result.IsOk)
            {
                return result;
            }

            clone.DatePayment = clone.Date;
            clone.DateTax = clone.Date;

            await CloneForeignCurrencyProperties(clone, originalDocument, null);

            return result;
        }

        /// <summary>
        /// Overridden method.
        /// </summary>
        /// <param name="newDocument">New cash transaction clone.</param>
        /// <param name="originalDocument">Original cash transaction document.</param>
        protected override void CloneDocumentCurrency(CashTransaction newDocument, CashTransaction originalDocument)
        {
            // The currency follows the clone's register. When there is no matching register, or
            // the register has no currency, the home currency is used; otherwise it is the session
            // currency whose Guid equals the register's CurrencyGuid.
            CashRegister cashRegister = App.Session.CashRegisters.FirstOrDefault(x => x.Guid == newDocument.CashRegisterGuid);
            newDocument.CurrencyGuid = cashRegister?.CurrencyGuid == null ? App.Session.HomeCurrency.Guid : App.Session.Currencies.Find(x => x.Guid == cashRegister.CurrencyGuid).Guid;
        }

        public override DocumentItemFactory<CashTransaction, CashTransactionItem> GetItemFactory()
        {
            return new CashTransactionItemFactory();
        }

        /// <summary>
        /// Filters list of cash registers to get only cash registers suitable for originalDocument cash register.
        /// </summary>
        /// <param name="originalDocument">Original document that has cash register assignement. Value from here takes the precedence and filters the result accordingly.</param>
        /// <returns>List of cash registers that are suitable to give to cash register picker.</returns>
        protected override List<CashRegister> GetDocumentRelevantCashRegisterList(CashTransaction originalDocument)
        {
            // A foreign-currency document keeps only registers in its own currency, and a
            // home-currency document keeps only registers with no currency. For example, a
            // document in currency X sees only registers whose CurrencyGuid is X.
            IEnumerable<CashRegister> cashRegisters = App.Session.CashRegisters.AsEnumerable();
            cashRegisters = originalDocument.IsDocumentInForeignCurrency ? cashRegisters.Where(x => x.CurrencyGuid == originalDocument.CurrencyGuid) : cashRegisters.Where(x => x.CurrencyGuid == null);
            return cashRegisters.ToList();
        }

        protected override CommonOperationResult<Guid?> DetermineDocumentCashRegister(Guid? cloneCashRegisterGuid, List<CashRegister> cashRegisters, CashTransaction originalDocument)
        {
            CommonOperationResult<Guid?> determineCashRegisterResult = base.DetermineDocumentCashRegister(cloneCashRegisterGuid, cashRegisters, originalDocument);

            // Only a foreign-currency document can fail here, when the base found no register or
            // the filtered list is empty. A home-currency document always gets an Ok result, even
            // with a null register, and the base result's own status is not passed on.
            if ((determineCashRegisterResult.Value == null || cashRegisters.Count == 0) && originalDocument.IsDocumentInForeignCurrency)
            {
                return CommonOperationResult.ErrorWithValue<Guid?>(SharedStrings.NoValidCashRegister, null); // The document is in foreign currency and there is not any valid cash register for cloning.
            }
            else
            {
                return CommonOperationResult.OkWithValue(determineCashRegisterResult.Value);
            }
        }
    }
}
