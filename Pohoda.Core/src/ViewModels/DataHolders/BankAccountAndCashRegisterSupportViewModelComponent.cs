/*
 * Coordinates a bank-account component and a cash-register component for an accountable document's
 * view model. It uses the document's payment type to decide which of the two is shown, and
 * preselects an entry in that one. Initialize stores the parent view model and two callbacks, then
 * initializes both child components, which load their lists. After that it sets visibility,
 * preselects an entry and refreshes the missing-IBAN icon. HandleDataChangeAsync reacts to parent
 * property changes. A new date reloads both lists, because which entries are offered depends on
 * cancellation dates. A payment type change reruns visibility and preselection, and a bank account
 * change only refreshes the IBAN icon.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.DataHolders
{
    /// <summary>
    /// Shares all six generic parameters with both child components, so they are built against the
    /// same parent view model and document types.
    /// </summary>
    public class BankAccountAndCashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TAccountableDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : AccountableDocumentViewModelBase<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TAccountableDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TAccountableDocument, TDocumentItem, TDocumentFactory>
    {
        private BankAccountSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> bankAccountSupportViewModelComponent;
        private CashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> cashRegisterSupportViewModelComponent;

        /// <summary>
        /// Created on first access through ??=, so Initialize and every later read see the same
        /// instance, while the private field stays null until that first access.
        /// </summary>
        public BankAccountSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            BankAccountSupportViewModelComponent => bankAccountSupportViewModelComponent ??=
            new BankAccountSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
                TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>();

        public CashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
            CashRegisterSupportViewModelComponent => cashRegisterSupportViewModelComponent ??=
            new CashRegisterSupportViewModelComponent<TAccountableDocument, TDocumentItem, TParentDocumentViewModel,
                TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>();

        private TParentDocumentViewModel parentViewModel;
        /// <summary>
        /// Parent callback that recalculates the missing-IBAN icon; it is invoked after each step
        /// here that can change the selected bank account.
        /// </summary>
        private Action
            actionLoadBankAccountMissingIbanIconVisibility;

        /// <summary>
        /// Parent callback that applies currency-dependent document properties for a cash
        /// register's currency guid; its bool result decides whether the register selection is
        /// committed.
        /// </summary>
        private Func<Guid?, Task<bool>> funcSetCashRegisterDependentProperties;

        /// <summary>
        /// Order matters: both components must load their lists before visibility is computed,
        /// because a panel shows only when its list has entries, and preselection reads those
        /// lists. The IBAN icon is refreshed last so it sees the preselected account.
        /// </summary>
        public async Task Initialize(TParentDocumentViewModel parentViewModelParam,
            Action actionLoadBankAccountMissingIbanIconVisibilityParam,
            Func<CashRegister, Task> funcLoadEntitySpecificData, Func<Guid?, Task<bool>> funcSetCashRegisterDependentPropertiesParam,
            bool isStandardBankAccountAndCashRegisterSupported)
        {
            parentViewModel = parentViewModelParam;
            actionLoadBankAccountMissingIbanIconVisibility = actionLoadBankAccountMissingIbanIconVisibilityParam;
            funcSetCashRegisterDependentProperties = funcSetCashRegisterDependentPropertiesParam;
            BankAccountSupportViewModelComponent.Initialize(parentViewModelParam, isStandardBankAccountAndCashRegisterSupported);
            CashRegisterSupportViewModelComponent.Initialize(parentViewModelParam, funcLoadEntitySpecificData, isStandardBankAccountAndCashRegisterSupported);
            LoadBankAccountAndCashRegisterVisibility();
            await PreselectDefaultBankAccountOrCashRegister();
            actionLoadBankAccountMissingIbanIconVisibility();
        }

        /// <summary>
        /// Reads the private fields rather than the lazy properties, so Initialize must have run
        /// first to create both components. Date is tested before the other properties, and a date
        /// change does not refresh the IBAN icon here.
        /// </summary>
        public async void HandleDataChangeAsync(ParentDataChanged e,
            TAccountableDocument document)
        {
            if (e.Property.Equals(nameof(document.Date)))
            {
                // Lists are rebuilt because the cancellation-date filter compares against the
                // document date.
                bankAccountSupportViewModelComponent.LoadBankAccounts();
                cashRegisterSupportViewModelComponent.LoadCashRegisters();
                LoadBankAccountAndCashRegisterVisibility();
                await PreselectDefaultBankAccountOrCashRegister();
            }
            else if (e.Property.Equals(nameof(document.PaymentType))
                     || document is IPaymentTypeSupport paymentTypeSupport
                     && e.Property == nameof(paymentTypeSupport.PaymentTypeGuid))
            {
                // Either payment property decides between cash register and bank account, so
                // visibility and the preselected entry are both recomputed.
                LoadBankAccountAndCashRegisterVisibility();
                await PreselectDefaultBankAccountOrCashRegister();
                actionLoadBankAccountMissingIbanIconVisibility();
            }
            else if (document is IBankAccountSupport baSupport
                     && e.Property.Equals(nameof(baSupport.BankAccountGuid)))
            {
                actionLoadBankAccountMissingIbanIconVisibility();
            }
        }

        /// <summary>
        /// Does nothing until a payment type is set. The cash register is tested first and wins if
        /// both checks hold. The other side is hidden and cleared on the document as well: for
        /// example, switching to a cash payment sets BankAccountGuid to null. If neither is
        /// required, visibility is left as it was.
        /// </summary>
        private void LoadBankAccountAndCashRegisterVisibility()
        {
            if (parentViewModel?.Data?.PaymentType is null)
                return;

            if (parentViewModel.Data.IsCashRegisterRequired())
            {
                BankAccountSupportViewModelComponent.IsBankAccountVisible = false;
                // A null list gives false here, because a lifted comparison against null is false.
                CashRegisterSupportViewModelComponent.IsCashRegisterVisible = CashRegisterSupportViewModelComponent.CashRegisters?.Count > 0;
                BankAccountSupportViewModelComponent.SelectedBankAccount = null;
                if (parentViewModel.Data is IBankAccountSupport bankAccount)
                    bankAccount.BankAccountGuid = null;
            }
            else if (parentViewModel.Data.IsBankAccountRequired())
            {
                BankAccountSupportViewModelComponent.IsBankAccountVisible = BankAccountSupportViewModelComponent.BankAccounts?.Count > 0;
                CashRegisterSupportViewModelComponent.IsCashRegisterVisible = false;
                CashRegisterSupportViewModelComponent.SelectedCashRegister = null;
                if (parentViewModel.Data != null)
                    parentViewModel.Data.CashRegisterGuid = null;
            }
        }

        /// <summary>
        /// Each branch needs its list loaded and the matching payment requirement; otherwise no
        /// preselection happens.
        /// </summary>
        private async Task PreselectDefaultBankAccountOrCashRegister()
        {
            if (CashRegisterSupportViewModelComponent.CashRegisters != null && parentViewModel.Data.IsCashRegisterRequired())
            {
                var cashRegisterToSelect = CashRegisterSupportViewModelComponent.GetPreselectDefaultCashRegister();
                // The dependent properties are set from the register currency before
                // SelectedCashRegister is assigned, because the change handler skips writing the
                // guid unless IsCashRegisterDependentPropertiesSets is true. If no register is
                // found, cashRegisterToSelect is null and a null currency guid is passed.
                CashRegisterSupportViewModelComponent.IsCashRegisterDependentPropertiesSets =
                    await funcSetCashRegisterDependentProperties(cashRegisterToSelect?.CurrencyGuid);
                CashRegisterSupportViewModelComponent.SelectedCashRegister = cashRegisterToSelect;
            }
            else if (BankAccountSupportViewModelComponent.BankAccounts != null && parentViewModel.Data.IsBankAccountRequired())
            {
                // The bank account side needs no currency step and selects directly.
                BankAccountSupportViewModelComponent.PreselectDefaultBankAccount();
            }
        }
    }
}
