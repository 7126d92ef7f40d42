/*
 * Keeps the cash registers offered for a document, computes a default and writes the selection
 * into the document's CashRegisterGuid. LoadCashRegisters filters the session's registers by
 * IsOffered and cancellation date, and may prepend a placeholder. GetPreselectDefaultCashRegister
 * only computes a candidate; the caller sets dependent properties and then assigns
 * SelectedCashRegister. An assignment reaches StartCashRegisterChangeAsync, which commits the
 * register only when IsCashRegisterDependentPropertiesSets is true. It then loads entity-specific
 * data through the parent's callback and clears any CashRegisterGuid validation error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using SharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Core.ViewModels.DataHolders
{
    public class CashRegisterSupportViewModelComponent<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> : MvxNotifyPropertyChanged
        where TDocument : AccountableDocument<TDocumentItem>, IAccountableDocument, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        private List<CashRegister> cashRegisters;
        /// <summary>
        /// Placeholder for not selected; it maps to a null CashRegisterGuid when committed.
        /// </summary>
        protected CashRegister NotSelectedCashRegister { get; }
        public List<CashRegister> CashRegisters
        {
            get => cashRegisters;
            set
            {
                if (cashRegisters == value)
                    return;
                cashRegisters = value;
                RaisePropertyChanged(nameof(CashRegisters));
            }
        }
        public string CashRegisterTitle => SelectedCashRegister is null ? SharedStrings.NotSelected : SelectedCashRegister.Name;
        /// <summary>
        /// Becomes true after a committed selection has loaded its entity-specific data, and is
        /// never reset in this class.
        /// </summary>
        public bool IsSelectedCashRegisterAlreadySet { get; set; }

        private CashRegister selectedCashRegister;

        public CashRegister SelectedCashRegister
        {
            get => selectedCashRegister;
            set
            {
                // Null becomes the placeholder, so a cleared selection still passes through the
                // change logic.
                if (value is null)
                    value = NotSelectedCashRegister;
                if (selectedCashRegister == value)
                    return;
                StartCashRegisterChange(value);
                RaisePropertyChanged(nameof(SelectedCashRegister));
            }
        }

        private bool isCashRegisterVisible;
        private bool isStandardCashRegisterSupported;
        private TParentDocumentViewModel parentViewModel;
        /// <summary>
        /// Parent callback that loads data tied to the chosen register, awaited after the guid is
        /// written.
        /// </summary>
        private Func<CashRegister, Task>  funcLoadEntitySpecificData;

        public bool IsCashRegisterVisible
        {
            get => isCashRegisterVisible && isStandardCashRegisterSupported;
            set
            {
                if (isCashRegisterVisible == value)
                    return;
                isCashRegisterVisible = value;
                RaisePropertyChanged(nameof(IsCashRegisterVisible));
            }
        }

        /// <summary>
        /// Gate for committing a selection. While it is false, assignments only re-raise
        /// notifications, and the previous selection and guid stay.
        /// </summary>
        public bool IsCashRegisterDependentPropertiesSets { get; set; }

        public CashRegisterSupportViewModelComponent()
        {
            NotSelectedCashRegister = new CashRegister { Name = SharedStrings.NotSelected };
        }

        public void Initialize(TParentDocumentViewModel parentViewModelParam,
            Func<CashRegister, Task> funcLoadEntitySpecificDataParam,
            bool isStandardCashRegisterSupportedParam)
        {
            parentViewModel = parentViewModelParam;
            funcLoadEntitySpecificData = funcLoadEntitySpecificDataParam;
            isStandardCashRegisterSupported = isStandardCashRegisterSupportedParam;
            LoadCashRegisters();
        }

        public void LoadCashRegisters()
        {
            // No interface check is needed because CashRegisterGuid is read directly on the
            // document type.
            if (parentViewModel?.Data is null)
                return;
            if (App.Session?.CashRegisters == null || !App.Session.CashRegisters.Any())
                return;

            // Keeps offered registers that have no cancellation date or are cancelled strictly
            // after the document date.
            var availableCashRegisters = App.Session.CashRegisters.Where(x =>
                x.IsOffered && (!x.CancelationDate.HasValue || parentViewModel.Data.Date < x.CancelationDate.Value)).ToList();

            // Same placeholder rule as for bank accounts. A non-concept document without a guid,
            // or a concept with more than one register and no company default, gets the
            // placeholder first.
            if (!parentViewModel.Data.CashRegisterGuid.HasValue
                && !parentViewModel.IsConcept 
                || availableCashRegisters.Count > 1 
                && !App.Session.Company.DefaultCashRegisterGuid.HasValue
                && parentViewModel.IsConcept)
            {
                availableCashRegisters.Insert(0, NotSelectedCashRegister);
            }

            CashRegisters = availableCashRegisters;
        }

        /// <summary>
        /// Priority: the document's guid, then the only register of a concept, then in edit mode
        /// the user default, the company default, and the first entry. The result can be null
        /// outside edit mode.
        /// </summary>
        public CashRegister GetPreselectDefaultCashRegister()
        {
            CashRegister cashRegisterToSelect = null;

            // A document guid that matches no list entry yields null, without falling back to any
            // default.
            if (parentViewModel.Data.CashRegisterGuid.HasValue) //select document setted
                cashRegisterToSelect = CashRegisters.Find(x => x.Guid == parentViewModel.Data.CashRegisterGuid.Value);
            else if (CashRegisters.Count == 1 && parentViewModel.IsConcept)
                cashRegisterToSelect = CashRegisters[0];
            else if (parentViewModel.IsInEditMode) //select user default and if null user's company default
            {
                // The user's default is tried before the company default.
                if (App.Session.UserInfo?.DefaultCashRegisterGuid.HasValue == true)
                    cashRegisterToSelect = CashRegisters.Find(x =>
                        x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value);

                if (cashRegisterToSelect is null && App.Session.Company?.DefaultCashRegisterGuid.HasValue == true)
                    cashRegisterToSelect = CashRegisters.Find(x =>
                        x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value);

                // This can return the placeholder when one was prepended at index 0.
                if (cashRegisterToSelect is null && CashRegisters.Count > 0) //preselect first one cash register available
                    cashRegisterToSelect = CashRegisters[0];
            }

            return cashRegisterToSelect;
        }

        private async void StartCashRegisterChange(CashRegister cashRegister) => await StartCashRegisterChangeAsync(cashRegister);

        protected async Task StartCashRegisterChangeAsync(CashRegister cashRegister)
        {
            // Notifications are still raised, so bindings re-read the unchanged selection.
            if (!IsCashRegisterDependentPropertiesSets)
            {
                await RaisePropertyChangedWhenSelectedCashRegisterChanged();
                return;
            }

            // Set before the first await, so it is already updated when the setter returns.
            selectedCashRegister = cashRegister;
            
            if (parentViewModel?.Data != null)
            {
                parentViewModel.Data.CashRegisterGuid = selectedCashRegister != NotSelectedCashRegister ? selectedCashRegister.Guid : (Guid?)null;

                await funcLoadEntitySpecificData(cashRegister);
                // Set only after the entity-specific data callback has completed.
                IsSelectedCashRegisterAlreadySet = true;
            }

            await RaisePropertyChangedWhenSelectedCashRegisterChanged();
        }

        private async Task RaisePropertyChangedWhenSelectedCashRegisterChanged()
        {
            await RaisePropertyChanged(nameof(SelectedCashRegister));
            await RaisePropertyChanged(nameof(CashRegisterTitle));
            // Without an Errors collection there is nothing to clear.
            if (parentViewModel?.Errors == null) 
                return;
            if (parentViewModel.Errors.ContainsKey(nameof(parentViewModel.Data.CashRegisterGuid)))
            {
                parentViewModel.Errors.Remove(nameof(parentViewModel.Data.CashRegisterGuid));
                await parentViewModel.RaisePropertyChanged(nameof(parentViewModel.Errors));
            }
        }
    }
}
