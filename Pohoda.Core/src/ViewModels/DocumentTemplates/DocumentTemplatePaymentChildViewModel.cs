/*
 * Edits the payment part of a document template owned by a parent DocumentTemplateViewModel: a
 * payment type plus either a bank account or a cash register, depending on whether Parent.Data
 * reports HasCashPaymentType. LoadAdditionalData builds the lists from App.Session, then sets
 * which list is visible, then preselects a default. HandleDataChange repeats parts of that
 * sequence when CreatedDate or PaymentTypeGuid change on the parent data. Each choice is written
 * back as a GUID on Parent.Data, and choosing an account or register removes the matching key from
 * Parent.Errors. NotSelectedBankAccount and NotSelectedCashRegister are sentinel objects meaning
 * "no choice" and are stored as null GUIDs.
 */
using System;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplatePaymentChildViewModel : ChildViewModelBase<DocumentTemplateViewModel>
    {
        /// <summary>
        /// Starts as an empty PaymentType rather than null, so
        /// LoadBankAccountMissingIbanIconVisibility can read GeneralPaymentTypeCode before any type
        /// is chosen.
        /// </summary>
        private PaymentType selectedPaymentType = new PaymentType();

        List<PaymentType> paymentTypes;
        /// <summary>
        /// Has no backing field, so OnParentViewModelPropertyChanged and HandleParentChange raise
        /// its change notice whenever the parent's edit state may have moved.
        /// </summary>
        public virtual bool IsPaymentTypeEditable
        {
            get
            {
                return Parent.IsEditable && Parent.IsInEditMode;
            }
        }
        public virtual PaymentType SelectedPaymentType
        {
            get
            {
                return selectedPaymentType;
            }
            set
            {
                if (value is null || selectedPaymentType == value)
                {
                    return;
                }

                selectedPaymentType = value;
                // A PaymentType with an empty Guid still becomes the selection but leaves
                // Parent.Data.PaymentTypeGuid as it was.
                if (!value.Guid.IsEmpty())
                {
                    Parent.Data.PaymentTypeGuid = value.Guid;
                }

                RaisePropertyChanged("SelectedPaymentType");
            }
        }
        public List<PaymentType> PaymentTypes
        {
            get => paymentTypes;
            set
            {
                if (paymentTypes == value)
                {
                    return;
                }

                paymentTypes = value;
                RaisePropertyChanged("PaymentTypes");
            }
        }

        /// <summary>
        /// Compared by reference in StartBankAccountChangeAsync and
        /// LoadBankAccountMissingIbanIconVisibility, so it must be the same instance that
        /// LoadBankAccounts inserts into the list.
        /// </summary>
        protected BankAccount NotSelectedBankAccount { get; }
        List<BankAccount> bankAccounts;
        public List<BankAccount> BankAccounts
        {
            get => bankAccounts;
            set
            {
                if (bankAccounts == value)
                {
                    return;
                }

                bankAccounts = value;
                RaisePropertyChanged("BankAccounts");
            }
        }

        /// <summary>
        /// The sentinel's Name is also SharedStrings.NotSelected, so the title reads the same for a
        /// null field and for the sentinel.
        /// </summary>
        public string BankAccountTitle
        {
            get
            {
                if (SelectedBankAccount is null)
                {
                    return SharedStrings.NotSelected;
                }

                return SelectedBankAccount.Name;
            }
        }
        bool isMissingIbanIconVisible;
        public bool IsMissingIbanIconVisible
        {
            get => isMissingIbanIconVisible;
            set
            {
                if (isMissingIbanIconVisible == value)
                {
                    return;
                }

                isMissingIbanIconVisible = value;
                RaisePropertyChanged("IsMissingIbanIconVisible");
            }
        }
        BankAccount selectedBankAccount;
        public BankAccount SelectedBankAccount
        {
            get
            {
                return selectedBankAccount;
            }
            set
            {
                // Null is replaced by the sentinel, so assigning null clears
                // Parent.Data.BankAccountGuid rather than being ignored.
                if (value is null)
                {
                    value = NotSelectedBankAccount;
                }

                if (selectedBankAccount == value)
                {
                    return;
                }

                // StartBankAccountChangeAsync assigns the field before its first await, so the
                // getter returns the new value as soon as this setter returns, even though the
                // notifications may finish later.
                StartBankAccountChange(value);
            }
        }
        bool isBankAccountVisible;
        public bool IsBankAccountVisible
        {
            get => isBankAccountVisible;
            set
            {
                if (isBankAccountVisible == value)
                {
                    return;
                }

                isBankAccountVisible = value;
                RaisePropertyChanged("IsBankAccountVisible");
            }
        }
        /// <summary>
        /// Same role as NotSelectedBankAccount: a reference-compared sentinel, created in the
        /// constructor and inserted by LoadCashRegisters.
        /// </summary>
        protected CashRegister NotSelectedCashRegister { get; }
        List<CashRegister> cashRegisters;
        public List<CashRegister> CashRegisters
        {
            get => cashRegisters;
            set
            {
                if (cashRegisters == value)
                {
                    return;
                }

                cashRegisters = value;
                RaisePropertyChanged("CashRegisters");
            }
        }
        public string CashRegisterTitle
        {
            get
            {
                if (SelectedCashRegister is null)
                {
                    return SharedStrings.NotSelected;
                }

                return SelectedCashRegister.Name;
            }
        }
        CashRegister selectedCashRegister;
        public CashRegister SelectedCashRegister
        {
            get
            {
                return selectedCashRegister;
            }
            set
            {
                // As with bank accounts, null becomes the sentinel, so a null assignment clears
                // Parent.Data.CashRegisterGuid.
                if (value is null)
                {
                    value = NotSelectedCashRegister;
                }

                if (selectedCashRegister == value)
                {
                    return;
                }

                StartCashRegisterChange(value);
            }
        }
        bool isCashRegisterVisible = false;
        public bool IsCashRegisterVisible
        {
            get => isCashRegisterVisible;
            set
            {
                if (isCashRegisterVisible == value)
                {
                    return;
                }

                isCashRegisterVisible = value;
                RaisePropertyChanged("IsCashRegisterVisible");
            }
        }
        /// <summary>
        /// Each read of the property builds a new command instance.
        /// </summary>
        public IMvxAsyncCommand MissingIbanInfoCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.MissingIbanInfo);
                });
            }
        }
        public DocumentTemplatePaymentChildViewModel()
        {
            NotSelectedCashRegister = new CashRegister() { Name = SharedStrings.NotSelected };
            NotSelectedBankAccount = new BankAccount() { Name = SharedStrings.NotSelected };
        }

        /// <summary>
        /// Lists are loaded before visibility because visibility checks their Count; visibility
        /// runs before preselection because it resets the selection on the hidden side; the IBAN
        /// icon comes last because it reads IsBankAccountVisible and SelectedBankAccount.
        /// </summary>
        public override async Task LoadAdditionalData()
        {
            await base.LoadAdditionalData();

            LoadPaymentTypeList();
            PreselectDefaultPaymentType();
            LoadBankAccounts();
            LoadCashRegisters();

            LoadBankAccountAndCashRegisterVisibility();
            PreselectDefaultBankAccountOrCashRegister();

            LoadBankAccountMissingIbanIconVisibility();
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            switch (args.PropertyName)
            {
                case "IsInEditMode":
                    RaisePropertyChanged("IsPaymentTypeEditable");
                    break;
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent?.Data == null)
            {
                return;
            }

            RaisePropertyChanged("IsPaymentTypeEditable");
        }

        /// <summary>
        /// CreatedDate changes which accounts and registers pass the cancellation-date filter, so
        /// both lists are rebuilt; a PaymentTypeGuid change only switches which side is shown and
        /// preselected.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        {
            switch (message.Property)
            {
                case "CreatedDate":
                    LoadBankAccounts();
                    LoadCashRegisters();
                    LoadBankAccountAndCashRegisterVisibility();
                    PreselectDefaultBankAccountOrCashRegister();
                    break;

                case "PaymentTypeGuid":
                    LoadBankAccountAndCashRegisterVisibility();
                    PreselectDefaultBankAccountOrCashRegister();
                    break;
            }
        }

        void LoadPaymentTypeList()
        {
            // Passes the document's current GUID so a type that would otherwise be filtered out
            // can remain in the list.
            PaymentTypes = GetPaymentTypes(Parent.Data.PaymentTypeGuid);
        }

        void PreselectDefaultPaymentType()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            // Runs after LoadPaymentTypeList, so the lookup is made against the freshly filtered
            // list.
            var paymentType = Parent.Data.GetPaymentType(PaymentTypes);

            SelectedPaymentType = paymentType;
        }

        /// <summary>
        /// Keeps every type that is not deleted and has IsUsedInOtherAgendas. A deleted or unused
        /// type is kept only when its Guid equals documentPaymentTypeGuid. Example: if the document
        /// holds G and the type with Guid G is deleted, it stays in the list, while other deleted
        /// types are dropped; with a null or empty document GUID, all such types are dropped.
        /// </summary>
        protected virtual List<PaymentType> GetPaymentTypes(Guid? documentPaymentTypeGuid)
        {
            return App.Session.PaymentTypes.Where(pt =>
            {
                if (pt.IsDeleted() || !pt.IsUsedInOtherAgendas)
                {
                    if (!documentPaymentTypeGuid.IsNullOrEmpty())
                    {
                        return documentPaymentTypeGuid == pt.Guid;
                    }

                    return false;
                }

                return true;
            }).ToList();
        }

        /// <summary>
        /// An async void bridge that lets the synchronous property setter start the asynchronous
        /// change.
        /// </summary>
        async void StartBankAccountChange(BankAccount bankAccount)
        {
            await StartBankAccountChangeAsync(bankAccount);
        }
        async Task StartBankAccountChangeAsync(BankAccount bankAccount)
        {
            selectedBankAccount = bankAccount;

            if (Parent?.Data != null)
            {
                // The sentinel's own Guid is never stored; choosing it writes null instead.
                if (selectedBankAccount != NotSelectedBankAccount)
                {
                    Parent.Data.BankAccountGuid = selectedBankAccount.Guid;
                }
                else
                {
                    Parent.Data.BankAccountGuid = null;
                }
            }

            await RaisePropertyChangedWhenSelectedBankAccountChanged();
        }
        async Task RaisePropertyChangedWhenSelectedBankAccountChanged()
        {
            await RaisePropertyChanged("SelectedBankAccount");
            await RaisePropertyChanged("BankAccountTitle");

            // A new choice clears any earlier validation error for this field, and the parent
            // raises Errors only when a key was actually removed.
            if (Parent.Errors.ContainsKey("BankAccountGuid"))
            {
                Parent.Errors.Remove("BankAccountGuid");

                await Parent.RaisePropertyChanged("Errors");
            }
        }
        async void StartCashRegisterChange(CashRegister cashRegister)
        {
            await StartCashRegisterChangeAsync(cashRegister);
        }
        protected async Task StartCashRegisterChangeAsync(CashRegister cashRegister)
        {
            selectedCashRegister = cashRegister;

            if (Parent?.Data != null)
            {
                if (selectedCashRegister != NotSelectedCashRegister)
                {
                    Parent.Data.CashRegisterGuid = selectedCashRegister.Guid;
                }
                else
                {
                    Parent.Data.CashRegisterGuid = null;
                }
            }

            await RaisePropertyChangedWhenSelectedCashRegisterChanged();
        }
        /// <summary>
        /// Mirrors RaisePropertyChangedWhenSelectedBankAccountChanged, using the CashRegisterGuid
        /// error key.
        /// </summary>
        async Task RaisePropertyChangedWhenSelectedCashRegisterChanged()
        {
            await RaisePropertyChanged("SelectedCashRegister");
            await RaisePropertyChanged("CashRegisterTitle");

            if (Parent.Errors.ContainsKey("CashRegisterGuid"))
            {
                Parent.Errors.Remove("CashRegisterGuid");

                await Parent.RaisePropertyChanged("Errors");
            }
        }
        void LoadBankAccountAndCashRegisterVisibility()
        {
            // Without a payment type GUID, visibility and selections are left exactly as they
            // were.
            if (Parent?.Data?.PaymentTypeGuid == null)
            {
                return;
            }

            if (Parent.Data.HasCashPaymentType())
            {
                IsBankAccountVisible = false;
                // A null list makes the lifted comparison false, so the register picker stays
                // hidden.
                IsCashRegisterVisible = CashRegisters?.Count > 0;

                // Setting null selects the sentinel, which routes through
                // StartBankAccountChangeAsync and also nulls BankAccountGuid, so a cash document
                // keeps no bank account.
                SelectedBankAccount = null;
                if (Parent.Data != null)
                {
                    Parent.Data.BankAccountGuid = null;
                }
            }
            else if (!Parent.Data.HasCashPaymentType())
            {
                IsBankAccountVisible = BankAccounts?.Count > 0;
                IsCashRegisterVisible = false;

                // The mirror case: a non-cash document drops any cash register choice.
                SelectedCashRegister = null;
                if (Parent.Data != null)
                {
                    Parent.Data.CashRegisterGuid = null;
                }
            }
        }

        void LoadBankAccountMissingIbanIconVisibility()
        {
            // When the bank account side is hidden, the icon keeps its previous value.
            if (!IsBankAccountVisible)
            {
                return;
            }

            // The icon shows only when a real account with no IBAN is selected, the company has QR
            // code generation for PDFs turned on, and the payment type code is "transfer".
            IsMissingIbanIconVisible = SelectedBankAccount != null && SelectedBankAccount != NotSelectedBankAccount &&
                                       SelectedBankAccount.IBAN.IsNullOrEmpty() &&
                                       App.Session.Company.IsQrCodeGeneratingEnabledForPdf &&
                                       SelectedPaymentType.GeneralPaymentTypeCode == "transfer";
        }

        protected virtual void LoadBankAccounts()
        {
            // Any early return leaves BankAccounts unchanged, so it may keep an older list or stay
            // null.
            if (Parent?.Data == null)
            {
                return;
            }

            if (App.Session == null)
            {
                return;
            }

            var bankAccountList = App.Session?.BankAccounts;
            if (bankAccountList == null || !bankAccountList.Any())
            {
                return;
            }

            // An account counts when it is offered and either has no cancellation date or the
            // template was created before that date. Example: an account cancelled on day D is
            // listed for a template created before D and hidden for one created on D or later.
            var offeredBankAccounts = App.Session.BankAccounts.Where(x => x.IsOffered &&
                                                                          (
                                                                           x.CancelationDate == null ||
                                                                           Parent.Data.CreatedDate < x.CancelationDate)).ToList();

            // && binds tighter than ||. The sentinel goes first either for a non-concept document
            // with no stored account, or for a concept with more than one account and no company
            // default. A concept with exactly one account gets no sentinel, so
            // PreselectDefaultBankAccount picks that account.
            if (!Parent.Data.BankAccountGuid.HasValue && !Parent.IsConcept || (offeredBankAccounts.Count > 1 && !App.Session.Company.DefaultBankAccountGuid.HasValue && Parent.IsConcept))
            {
                offeredBankAccounts.Insert(0, NotSelectedBankAccount);
            }

            BankAccounts = offeredBankAccounts;
        }

        protected virtual void LoadCashRegisters()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            if (App.Session == null)
            {
                return;
            }

            var cashRegisterList = App.Session?.CashRegisters;
            if (cashRegisterList == null || !cashRegisterList.Any())
            {
                return;
            }

            var offeredCashRegisters = App.Session.CashRegisters.Where(x => x.IsOffered &&
                                                                            (
                                                                             x.CancelationDate == null ||
                                                                             Parent.Data.CreatedDate < x.CancelationDate)).ToList();

            // Applies the same sentinel rule as LoadBankAccounts, using CashRegisterGuid and the
            // company's DefaultCashRegisterGuid.
            if (!Parent.Data.CashRegisterGuid.HasValue && !Parent.IsConcept || (offeredCashRegisters.Count > 1 && !App.Session.Company.DefaultCashRegisterGuid.HasValue && Parent.IsConcept))
            {
                offeredCashRegisters.Insert(0, NotSelectedCashRegister);
            }

            CashRegisters = offeredCashRegisters;
        }

        void PreselectDefaultBankAccountOrCashRegister()
        {
            // The != null test only guards against missing Parent.Data; the list for the chosen
            // side must also be loaded before anything is preselected.
            if (CashRegisters != null && Parent.Data?.HasCashPaymentType() != null && Parent.Data.HasCashPaymentType())
            {
                PreselectDefaultCashRegister();
            }
            else if (BankAccounts != null && Parent.Data?.HasCashPaymentType() != null && !Parent.Data.HasCashPaymentType())
            {
                PreselectDefaultBankAccount();
            }
        }

        /// <summary>
        /// Precedence: the stored GUID, then the only entry of a concept, then in edit mode the
        /// user default, the company default and finally the first entry. If nothing matches, null
        /// reaches the setter and becomes the sentinel. The first entry can itself be the sentinel
        /// when LoadCashRegisters inserted it at index 0.
        /// </summary>
        void PreselectDefaultCashRegister()
        {
            CashRegister cashRegister = null;

            if (Parent.Data.CashRegisterGuid != null)
            {
                // A stored GUID that is no longer in the filtered list yields null, and the
                // resulting sentinel selection can null CashRegisterGuid on the parent data.
                cashRegister = CashRegisters.Find(x => x.Guid == Parent.Data.CashRegisterGuid.Value);
            }
            else if (CashRegisters.Count == 1 && Parent.IsConcept)
            {
                cashRegister = CashRegisters[0];
            }

            else if (Parent.IsInEditMode)
            {
                if (App.Session.UserInfo?.DefaultCashRegisterGuid != null)
                {
                    cashRegister = CashRegisters.Find(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value);
                }

                if (cashRegister == null)
                {
                    if (App.Session.Company?.DefaultCashRegisterGuid != null)
                    {
                        cashRegister = CashRegisters.Find(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value);
                    }
                }

                if (cashRegister == null && CashRegisters.Count > 0)
                {
                    cashRegister = CashRegisters[0];
                }
            }

            SelectedCashRegister = cashRegister;
        }

        /// <summary>
        /// Follows the same precedence as PreselectDefaultCashRegister, except that no user-level
        /// default is consulted, only the company's DefaultBankAccountGuid.
        /// </summary>
        void PreselectDefaultBankAccount()
        {
            BankAccount bankAccount = null;

            if (Parent.Data.BankAccountGuid != null)
            {
                bankAccount = BankAccounts.Find(x => x.Guid == Parent.Data.BankAccountGuid.Value);
            }
            else if (BankAccounts.Count == 1 && Parent.IsConcept)
            {
                bankAccount = BankAccounts[0];
            }

            else if (Parent.IsInEditMode)
            {
                if (App.Session.Company?.DefaultBankAccountGuid != null)
                {
                    bankAccount = BankAccounts.Find(x => x.Guid == App.Session.Company.DefaultBankAccountGuid.Value);
                }

                if (bankAccount == null && BankAccounts.Count > 0)
                {
                    // May pick the sentinel when LoadBankAccounts put it at index 0.
                    bankAccount = BankAccounts[0];
                }
            }

            SelectedBankAccount = bankAccount;
        }
    }
}
