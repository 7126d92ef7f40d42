/*
 * Adds bank-account and cash-register handling to the document view model for accountable
 * documents. It also adds a warning icon for a transfer payment whose bank account has no IBAN
 * while QR codes in PDFs are enabled. While child data loads, a shared component is initialized
 * with the parent view model and callbacks, and one of those callbacks recomputes the icon. The
 * class also clears a stale DateOrder validation error once the edited value validates again.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.DataHolders;
using ServiceStack;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Enums;
using MvvmCross;

namespace Pohoda.Core.ViewModels.Documents
{
    public abstract class AccountableDocumentViewModelBase<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
        DocumentViewModelBase<TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries,
            TDocumentFactory, TDocumentItemViewModel>
        where TAccountableDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : AccountableDocumentViewModelBase<TAccountableDocument, TDocumentItem,
            TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TAccountableDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TAccountableDocument, TDocumentItem, TDocumentFactory>
    {
        #region Members

        /// <summary>
        /// Created on first access through the property below, so initialization and the icon check
        /// use the same instance.
        /// </summary>
        private BankAccountAndCashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem,
            TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            bankAccountAndCashRegisterSupportViewModelComponent;
        private IMvxAsyncCommand missingIbanInfoCommand;
        private bool isMissingIbanIconVisible;



        #endregion Members

        #region Properties

        protected abstract TParentDocumentViewModel GetParentViewModel();
        public BankAccountAndCashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem,
            TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel
        > BankAccountAndCashRegisterSupportViewModelComponent => bankAccountAndCashRegisterSupportViewModelComponent
                ??= new BankAccountAndCashRegisterSupportViewModelComponent<
                    TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
                    TNumericalSeries, TDocumentFactory, TDocumentItemViewModel
                >();
        /// <summary>
        /// The command is created once and cached; it only shows a fixed alert that explains the
        /// missing IBAN.
        /// </summary>
        public IMvxAsyncCommand MissingIbanInfoCommand => missingIbanInfoCommand ??= new MvxAsyncCommand(async () =>
        {
            await UserInteractionService.ShowAlertAsync(SharedStrings.MissingIbanInfo);
        });
        /// <summary>
        /// The setter raises a change notification only when the value actually changes, so bound
        /// views are not refreshed needlessly.
        /// </summary>
        public override bool IsMissingIbanIconVisible
        {
            get => isMissingIbanIconVisible;
            set
            {
                if (isMissingIbanIconVisible == value) return;
                isMissingIbanIconVisible = value;
                RaisePropertyChanged(() => IsMissingIbanIconVisible);
            }
        }
        /// <summary>
        /// This value is passed as the last argument to the component's Initialize call; derived
        /// view models can override it.
        /// </summary>
        protected virtual bool IsStandardBankAccountAndCashRegisterSupported => true;

        #endregion Properties

        /// <summary>
        /// This handler only removes an existing DateOrder error and never adds one: it revalidates
        /// the data annotations on Data.DateOrder into a throwaway result list, and if they pass it
        /// drops the error and raises Errors so bound views refresh.
        /// </summary>
        protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);
            if (e.PropertyName.Equals("DateOrder") && Errors.ContainsKey("DateOrder"))
            {
                if (Validator.TryValidateProperty(Data.DateOrder,
                        new ValidationContext(Data) { MemberName = "DateOrder" }, new List<ValidationResult>()))
                {
                    Errors.Remove("DateOrder");
                    RaisePropertyChanged(() => Errors);
                }
            }
        }

        /// <summary>
        /// The base loading is awaited first, then the component receives the parent view model,
        /// the icon recompute callback, the two header methods and the support flag, in that order.
        /// </summary>
        protected override async Task LoadAdditionalChildViewModelData()
        {
            await base.LoadAdditionalChildViewModelData();
            await BankAccountAndCashRegisterSupportViewModelComponent.Initialize(GetParentViewModel(),
                LoadBankAccountMissingIbanIconVisibility,
                HeaderViewModel.LoadEntitySpecificData, HeaderViewModel.SetCashRegisterDependentProperties,
                IsStandardBankAccountAndCashRegisterSupported);
        }

        /// <summary>
        /// When the bank account field is hidden, the icon keeps its previous state. Otherwise it
        /// is shown only when all of these hold: a real account is selected (neither null nor the
        /// NotSelectedBankAccount placeholder), its IBAN is null or empty, the company enables QR
        /// codes in PDFs, and the payment type's general code is "transfer". For example, a
        /// selected account with an IBAN set gives false.
        /// </summary>
        private void LoadBankAccountMissingIbanIconVisibility()
        {
            if (!BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent
                .IsBankAccountVisible) return;
            IsMissingIbanIconVisible =
                BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent
                    .SelectedBankAccount != null &&
                BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent
                    .SelectedBankAccount !=
                BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent
                    .NotSelectedBankAccount &&
                BankAccountAndCashRegisterSupportViewModelComponent.BankAccountSupportViewModelComponent
                    .SelectedBankAccount.IBAN.IsNullOrEmpty() && App.Session.Company.IsQrCodeGeneratingEnabledForPdf &&
                GetSelectedPaymentType().GeneralPaymentTypeCode == "transfer";
        }
        /// <summary>
        /// Virtual so derived view models can read the payment type from somewhere other than the
        /// header.
        /// </summary>
        protected virtual PaymentType GetSelectedPaymentType() => HeaderViewModel.SelectedPaymentType;
    }
}
