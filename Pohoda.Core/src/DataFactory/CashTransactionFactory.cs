/*
 * Shared base for cash transaction factories. New documents get their text from the subclass and
 * the payment type "cash". A default cash register is chosen from the session, and the accounting,
 * payment and tax dates all equal the document date. Cloning copies the dates, the transaction
 * type and the items into a fresh list, then SpecificClone resets the payment and tax dates to the
 * clone's date. The clone's currency and allowed registers follow register currency: a register
 * with no currency means home currency, and a foreign-currency document needs a register in its
 * own currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    public abstract class CashTransactionFactory<TDocument, TDocumentItem> : AccountableDocumentFactory<TDocument, TDocumentItem>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
        /// <summary>
        /// Určuje sloupeček v konfiguraci aplikace, jaký text je předvyplněn v dokumentech.
        /// </summary>
        protected abstract string CashTransactionText { get; }

        /// <summary>
        /// Returns the document unchanged when it is null or no company is in session; otherwise
        /// the text comes from the subclass's CashTransactionText.
        /// </summary>
        protected override TDocument LoadText(TDocument item)
        {
            if (item == null)
            {
                return item;
            }

            if (App.Session.Company == null)
            {
                return item;
            }

            item.Text = CashTransactionText;

            return item;
        }

        protected override async Task SetPaymentTypeInfo(TDocument item)
        {
            if (item == null)
            {
                return;
            }
            // Set before the company check, so the payment type is "cash" even when no register is
            // looked up.
            item.PaymentType = "cash";

            if (App.Session.Company == null)
            {
                return;
            }

            // The register lookup runs only when the document reports that a cash register is
            // required.
            if (!item.IsCashRegisterRequired())
            {
                return;
            }

            // Fails with an explicit message here instead of inside the FirstOrDefault calls
            // below.
            if (App.Session.CashRegisters == null)
            {
                throw new NullReferenceException("App.Session.CashRegisters nesmí být null.");
            }

            CashRegister cashRegister = null;

            // The user's default register is used when the user has one; otherwise, or with no
            // user info, the company default is used. If the user's register does not qualify,
            // there is no fallback to the company's. A register qualifies only if it is offered
            // and not cancelled on or before the document date. Example: a register cancelled on
            // the 10th is rejected for a document dated the 10th (10 > 10 is false) but accepted
            // for one dated the 9th.
            if (App.Session.UserInfo != null)
            {
                if (App.Session.UserInfo.DefaultCashRegisterGuid.HasValue)
                {
                    cashRegister = App.Session.CashRegisters.FirstOrDefault(x =>
                        x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid
                        && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
                }
                else
                {
                    cashRegister = App.Session.CashRegisters.FirstOrDefault(x =>
                        x.Guid == App.Session.Company.DefaultCashRegisterGuid && x.IsOffered &&
                        (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
                }
            }
            else
            {
                cashRegister = App.Session.CashRegisters.FirstOrDefault(x =>
                    x.Guid == App.Session.Company.DefaultCashRegisterGuid && x.IsOffered &&
                    (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
            }

            // When no register qualifies, CashRegisterGuid keeps the value it already had.
            if (cashRegister != null)
            {
                item.CashRegisterGuid = cashRegister.Guid;
            }
        }

        public override async Task<TDocument> Instantiate()
        {
            var document = await base.Instantiate();

            // All three dates copy the date set by base.Instantiate.
            document.DateAccounting = document.Date;
            document.DatePayment = document.Date;
            document.DateTax = document.Date;

            return document;
        }

        /// <summary>
        /// Empty, so cash transactions get no generated variable symbol.
        /// </summary>
        protected override void LoadSymVar(ref TDocument document)
        {
        }

        protected override async Task<TDocument> CloneDocumentInstance(TDocument document)
        {
            var clone = await base.CloneDocumentInstance(document);

            clone.DateAccounting = document.DateAccounting;
            clone.DateTax = document.DateTax;
            clone.DatePayment = document.DatePayment;

            clone.TransactionType = document.TransactionType;

            // Gives the clone its own empty item list before CloneDocumentItemsInstance fills it.
            clone.Items = new List<TDocumentItem>();

            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        protected override async Task<CommonOperationResult> SpecificClone(TDocument clone, TDocument originalDocument)
        {
            var baseResult = await base.SpecificClone(clone, originalDocument);

            if (!baseResult.IsOk)
            {
                return baseResult;
            }

            // Replaces the dates copied in CloneDocumentInstance, so payment and tax dates follow
            // the clone's date. This is reached only when the base step succeeded.
            clone.DatePayment = clone.Date;
            clone.DateTax = clone.Date;

            await CloneForeignCurrencyProperties(clone, originalDocument);

            return baseResult;
        }

        protected override void CloneDocumentCurrency(TDocument newDocument, TDocument originalDocument)
        {
            var cashRegister = App.Session.CashRegisters.FirstOrDefault(x => x.Guid == newDocument.CashRegisterGuid);
            // The clone's currency follows its register: no matching register, or a register
            // without a currency, gives the home currency. Otherwise the session currency with the
            // register's currency GUID is used.
            newDocument.CurrencyGuid = cashRegister == null || !cashRegister.CurrencyGuid.HasValue ? App.Session.HomeCurrency.Guid : App.Session.Currencies.Find(x => x.Guid == cashRegister.CurrencyGuid).Guid;
        }

        protected override List<CashRegister> GetDocumentRelevantCashRegisterList(TDocument originalDocument)
        {
            var items = App.Session.CashRegisters.AsEnumerable();
            // Foreign-currency documents may use only registers in the same currency;
            // home-currency documents may use only registers with no currency set.
            items = originalDocument.IsDocumentInForeignCurrency ? items.Where(x => x.CurrencyGuid.HasValue && x.CurrencyGuid == originalDocument.CurrencyGuid) : items.Where(x => !x.CurrencyGuid.HasValue);
            return items.ToList();
        }

        protected override CommonOperationResult<Guid?> DetermineDocumentCashRegister(Guid? cloneCashRegisterGuid, List<CashRegister> cashRegisters, TDocument originalDocument)
        {
            var baseResult = base.DetermineDocumentCashRegister(cloneCashRegisterGuid, cashRegisters, originalDocument);

            // Only the base value is inspected, not its status. A found register from a non-empty
            // list is accepted, and so is any value, even null, for a home-currency document. A
            // foreign-currency document without a register fails with NoValidCashRegister.
            if ((baseResult.Value.HasValue && cashRegisters.Count > 0) || !originalDocument.IsDocumentInForeignCurrency)
            {
                return CommonOperationResult.OkWithValue(baseResult.Value);
            }
            else
            {
                return CommonOperationResult.ErrorWithValue(SharedStrings.NoValidCashRegister, (Guid?)null);
            }
        }
    }
}
