/*
 * Keeps the bank accounts offered for a document and the selected one, and writes the selection's
 * guid back into the document. LoadBankAccounts filters the session's accounts by IsOffered and
 * cancellation date, and may prepend a placeholder entry. PreselectDefaultBankAccount chooses an
 * initial account. Any assignment to SelectedBankAccount goes through StartBankAccountChangeAsync,
 * which updates the field, the document guid and notifications, and clears a pending
 * BankAccountGuid validation error. Initialize must supply the parent before the other members do
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using SharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.ViewModels.DataHolders
{
    public class BankAccountSupportViewModelComponent<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> : MvxNotifyPropertyChanged
        where TDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        private List<BankAccount> bankAccounts;
        /// <summary>
        /// Placeholder shown as not selected; null assignments become this entry, and it maps back
        /// to a null guid on the document.
        /// </summary>
        public BankAccount NotSelectedBankAccount { get; }
        public List<BankAccount> BankAccounts
        {
            get => bankAccounts;
            set
            {
                if (bankAccounts == value)
                    return;
                bankAccounts = value;
                RaisePropertyChanged(nameof(BankAccounts));
            }
        }

        private BankAccount selectedBankAccount;
        public BankAccount SelectedBankAccount
        {
            get => selectedBankAccount;
            set
            {
                // Null is swapped for the placeholder, so once assigned the field never holds
                // null; the field itself is written inside StartBankAccountChangeAsync.
                if (value is null)
                    value = NotSelectedBankAccount;
                if (selectedBankAccount == value)
                    return;
                StartBankAccountChange(value);
                RaisePropertyChanged(nameof(SelectedBankAccount));
            }
        }

        /// <summary>
        /// SelectedBankAccount is null only before the first assignment, and the placeholder's Name
        /// is the same text, so both cases show the same title.
        /// </summary>
        public string BankAccountTitle => SelectedBankAccount is null ? SharedStrings.NotSelected : SelectedBankAccount.Name;

        private bool isBankAccountVisible;
        private bool isStandardBankAccountSupported;

        public bool IsBankAccountVisible
        {
            // True only when the payment-type logic and the document type's standard support both
            // allow it.
            get => isBankAccountVisible && isStandardBankAccountSupported;
            set
            {
                if (isBankAccountVisible == value)
                    return;
                isBankAccountVisible = value;
                RaisePropertyChanged(nameof(IsBankAccountVisible));
            }
        }

        private TParentDocumentViewModel parentViewModel;

        public BankAccountSupportViewModelComponent()
        {
            NotSelectedBankAccount = new BankAccount { Name = SharedStrings.NotSelected };
        }

        public void Initialize(TParentDocumentViewModel parentViewModelParam,
            bool isStandardBankAccountSupportedParam)
        {
            parentViewModel = parentViewModelParam;
            isStandardBankAccountSupported = isStandardBankAccountSupportedParam;
            LoadBankAccounts();
        }

        public void LoadBankAccounts()
        {
            // Leaves BankAccounts unchanged, possibly null, when the document lacks bank account
            // support or the session has no accounts.
            if (!(parentViewModel?.Data is IBankAccountSupport))
                return;
            if (App.Session?.BankAccounts == null || !App.Session.BankAccounts.Any())
                return;

            // Keeps offered accounts that have no cancellation date or are cancelled strictly
            // after the document date; an account cancelled on the document date itself is
            // dropped.
            var availableBankAccounts = App.Session.BankAccounts.Where(x =>
                x.IsOffered && (x.CancelationDate is null || x.CancelationDate > parentViewModel.Data.Date)).ToList();

            // && binds tighter than ||. The placeholder is prepended for a non-concept document
            // without an account guid, or for a concept with more than one account and no company
            // default. A concept with exactly one account gets no placeholder, so that account can
            // be preselected.
            if ((!(parentViewModel.Data is IBankAccountSupport bankAccountSupport) || !bankAccountSupport.BankAccountGuid.HasValue) 
                && !parentViewModel.IsConcept 
                || availableBankAccounts.Count > 1 
                && !App.Session.Company.DefaultBankAccountGuid.HasValue
                && parentViewModel.IsConcept)
            {
                availableBankAccounts.Insert(0, NotSelectedBankAccount);
            }

            BankAccounts = availableBankAccounts;
        }

        private async void StartBankAccountChange(BankAccount bankAccount) => await StartBankAccountChangeAsync(bankAccount);

        private async Task StartBankAccountChangeAsync(BankAccount bankAccount)
        {
            if (!(parentViewModel?.Data is IBankAccountSupport bankAccountSupport))
                return;

            // This runs before the first await, so the field and the document guid are updated
            // before the setter raises its own notification.
            selectedBankAccount = bankAccount;
            
            if (parentViewModel?.Data != null)
                bankAccountSupport.BankAccountGuid = selectedBankAccount != NotSelectedBankAccount ? selectedBankAccount.Guid : (Guid?)null;

            await RaisePropertyChangedWhenSelectedBankAccountChanged();
        }

        private async Task RaisePropertyChangedWhenSelectedBankAccountChanged()
        {
            await RaisePropertyChanged(nameof(SelectedBankAccount));
            await RaisePropertyChanged(nameof(BankAccountTitle));
            await RaisePropertyChanged(nameof(IsBankAccountVisible));

            // Any selection clears an error stored under BankAccountGuid and tells the parent that
            // Errors changed.
            if (parentViewModel.Errors.ContainsKey(nameof(IBankAccountSupport.BankAccountGuid)))
            {
                parentViewModel.Errors.Remove(nameof(IBankAccountSupport.BankAccountGuid));
                await parentViewModel.RaisePropertyChanged(nameof(parentViewModel.Errors));
            }
        }

        /// <summary>
        /// Priority order: the guid already on the document, then the only account of a concept,
        /// then in edit mode the company default or else the first entry. The first entry is the
        /// placeholder when one was prepended. A guid missing from the list, or none of these
        /// cases, gives null, which the setter turns into the placeholder. BankAccounts must be
        /// non-null, which the caller checks.
        /// </summary>
        public void PreselectDefaultBankAccount()
        {
            BankAccount bankAccountToSelect = null;

            if (parentViewModel.Data is IBankAccountSupport bankAccountSupport)
            {
                if (bankAccountSupport.BankAccountGuid.HasValue) //select document setted
                {
                    bankAccountToSelect = BankAccounts.Find(x => x.Guid == bankAccountSupport.BankAccountGuid.Value);
                }
                else if (BankAccounts.Count == 1 && parentViewModel.IsConcept) 
                {
                    bankAccountToSelect = BankAccounts[0];
                }
                else if (parentViewModel.IsInEditMode) //select company default
                {
                    if (App.Session.Company?.DefaultBankAccountGuid.HasValue == true)
                        bankAccountToSelect = BankAccounts.Find(x => x.Guid == App.Session.Company.DefaultBankAccountGuid.Value);

                    if (bankAccountToSelect is null && BankAccounts.Count > 0)
                        bankAccountToSelect = BankAccounts[0];
                }

                SelectedBankAccount = bankAccountToSelect;
            }
        }
    }
}
