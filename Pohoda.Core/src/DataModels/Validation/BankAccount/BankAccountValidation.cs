/*
 * Validation attribute that checks the bank accounts referenced by an accountable document against
 * the bank accounts of the session. It passes early for objects that are not IAccountableDocument,
 * for documents that do not require a bank account, for documents with a PhSyncDate and for
 * documents with no entries that carry a bank account. Otherwise each entry's BankAccountGuid must
 * point to a session account that is still usable on the document date. Any failure is reported on
 * BankAccountGuid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pohoda.Core.Extensions;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core;

namespace Pohoda.Core.DataModels.Validation.BankAccount
{
    public class BankAccountValidation : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var instance = validationContext.ObjectInstance;
            var document = instance as IAccountableDocument;
            if (document == null)
            {
                return ValidationResult.Success;
            }

            if (!document.IsBankAccountRequired())
            {
                return ValidationResult.Success;
            }

            if (document.PhSyncDate != null)
            {
                return ValidationResult.Success;
            }

            var bankAccountSupport = GetBankAccountSupportList(document);
            if (bankAccountSupport.Count == 0)
            {
                return ValidationResult.Success;
            }
            var oneMemberCollection = Enumerables.Create("BankAccountGuid");
            // An empty guid fails only when at least one session account is usable on the document
            // date; if none is usable, an empty guid is accepted.
            foreach (var guid in bankAccountSupport.Select(x => x.BankAccountGuid))
            {
                if (guid.IsNullOrEmpty())
                {
                    if (App.Session.BankAccounts.Any(x => IsBankAccountValid(x, document.Date)))
                        return new ValidationResult(SharedStrings.DocErrorNoBankAccount, oneMemberCollection);
                }

                // A set guid fails if no session account has that guid or if the matching account
                // is canceled by the document date.
                if (!guid.IsNullOrEmpty() && !App.Session.BankAccounts.Any(x => x.Guid == guid && IsBankAccountValid(x, document.Date)))
                    return new ValidationResult(SharedStrings.DocErrorNoBankAccount, oneMemberCollection);
            }
            return ValidationResult.Success;
        }

        private bool IsBankAccountValid(DataModels.BankAccount bankAccount, DateTime date)
        {
            // An account is usable only if the day of cancellation is later than the document
            // date: canceled on day 10, a document of day 9 passes and a document of day 10 at
            // midnight fails.
            if (bankAccount.CancelationDate.HasValue)
            {
                return bankAccount.CancelationDate.Value.Date > date;
            }

            return true;
        }

        /// <summary>
        /// A document that implements IBankAccountSupport is its own single entry. A SaleVoucher
        /// contributes only the payments whose payment type needs a bank account. Any other
        /// document gives an empty list, and the validation then passes.
        /// </summary>
        private List<IBankAccountSupport> GetBankAccountSupportList(IAccountableDocument document)
        {
            if (document is IBankAccountSupport bankAccountSupport)
            {
                return new List<IBankAccountSupport> { bankAccountSupport};
            }
            if (document is SaleVoucher saleVoucher)
            {
                return saleVoucher.SaleVoucherPayments.Where(x => x.HasPaymentTypeWithBankAccountNeeded()).Cast<IBankAccountSupport>().ToList();
            }
            return new List<IBankAccountSupport>();
        }
    }
}
