/*
 * Backs the detail section of a document form, for any document type. It exposes visibility and
 * editability flags to the view, and keeps two pick lists (activities and centres) and two
 * rounding-type lists in step with the parent view model's document. Changes move both ways. A
 * user selection is written into `Parent.Data` and may trigger a recapitulation recalculation. A
 * change reported by the parent through `HandleDataChange` or `HandleParentChange` re-selects the
 * matching entry and re-raises the affected bindings. `LoadAdditionalData` has to fill the lists
 * before running the preselect methods, because each preselect method does nothing while its list
 * is null.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using Velsara.Common.Util;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base class for detail child viewmodels.
    /// </summary>
    /// <typeparam name="TDocument">Type of document.</typeparam>
    /// <typeparam name="TDocumentItem">Type of document's item.</typeparam>
    /// <typeparam name="TParentDocumentViewModel">Type of parent viewmodel.</typeparam>
    /// <typeparam name="TNumericalSeries">Type of <see cref="NumericalSeriesBase"/>.</typeparam>
    /// <typeparam name="TDocumentFactory">Type of <see cref="DocumentFactory{TDocument,TDocumentItem}"/>.</typeparam>
    /// <typeparam name="TDocumentItemViewModel">Type of <see cref="DocumentItemViewModelBase{TDocument,TDocumentItem,TDocumentFactory}"/>.</typeparam>
    public abstract class DocumentDetailViewChildModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : ChildViewModelBase<TParentDocumentViewModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        #region Public properties

        /// <summary>
        /// Decided by the document type alone, not the instance: true when `TDocument` implements
        /// `IDocumentWithLiquidations`. The value is the same for every document of that type.
        /// </summary>
        public virtual bool ShowKs => typeof(IDocumentWithLiquidations).IsAssignableFrom(typeof(TDocument));

        public virtual bool ShowVs => typeof(IDocumentWithLiquidations).IsAssignableFrom(typeof(TDocument));

        public virtual bool ShowSymSpec => false;

        public virtual bool ShowAccountingInPh => false;

        /// <summary>
        /// Both order-related flags hold exactly when `TDocument` implements
        /// `IOrderDateOrderNumberSupport`. Subclasses can override either one.
        /// </summary>
        public virtual bool IsOrderNumberVisible => typeof(IOrderDateOrderNumberSupport).IsAssignableFrom(typeof(TDocument));

        public virtual bool IsReceivedDocumentVisible => false;

        public virtual bool IsSupplierDocumentNumberVisible => false;

        public virtual bool IsOrderDateVisible => typeof(IOrderDateOrderNumberSupport).IsAssignableFrom(typeof(TDocument));

        public virtual bool IsReceivedDocumentEditable => Parent.IsInEditMode;

        public virtual bool IsSupplierDocumentNumberEditable => Parent.IsInEditMode;

        public virtual bool IsVariableSymbolEditable => Parent.IsInEditMode;

        public virtual bool IsConstantSymbolEditable => Parent.IsInEditMode;

        public virtual bool IsNumberOrderEditable => Parent.IsInEditMode;

        public virtual bool IsDateOrderEditable => Parent.IsInEditMode;

        /// <summary>
        /// Three conditions must all hold: the company setting must have activities turned on, the
        /// document must be editable, and the form must be in edit mode.
        /// `OnParentViewModelPropertyChanged` re-raises this flag when either parent flag changes.
        /// It does not re-raise it when the company setting changes.
        /// </summary>
        public virtual bool IsActivityEditable => App.Session.Company.IsActivityUsed && Parent.IsEditable && Parent.IsInEditMode;

        public virtual bool IsCentreEditable => App.Session.Company.IsCentreUsed && Parent.IsEditable && Parent.IsInEditMode;

        public virtual bool IsContractEditable => App.Session.Company.IsContractUsed && Parent.IsEditable && Parent.IsInEditMode;

        public bool IsContractVisible
        {
            get
            {
                // When the company does not use contracts, the field is shown only for a document
                // that already carries a non-blank contract and has a non-empty `Guid`. This keeps
                // an existing contract value visible. A new document (empty `Guid`) hides the
                // field. When contracts are used, the field is always visible.
                if (!App.Session.Company.IsContractUsed) return Parent.Data?.Contract?.IsNullOrWhiteSpace() == false && Parent.Data?.Guid.IsEmpty() == false;
                return true;
            }
        }

        private List<SupportedVatRoundingTypeEnum> vatRoundingTypeList;

        public List<SupportedVatRoundingTypeEnum> VatRoundingTypeList
        {
            get => vatRoundingTypeList;
            set
            {
                if (vatRoundingTypeList == value) return;

                vatRoundingTypeList = value;
                RaisePropertyChanged(() => VatRoundingTypeList);
            }
        }

        private SupportedVatRoundingTypeEnum selectedVatRoundingType;

        /// <summary>
        /// Setting a value stores it as an int in `Parent.Data.RoundingVAT`, then runs the
        /// recapitulation check, then notifies the view. Setting the current value again does
        /// nothing, so no recalculation runs.
        /// </summary>
        public SupportedVatRoundingTypeEnum SelectedVatRoundingType
        {
            get => selectedVatRoundingType;
            set
            {
                if (selectedVatRoundingType == value) return;

                selectedVatRoundingType = value;
                if (Parent?.Data != null)
                {
                    // The enum value is stored as its integer. `PreselectVatRoundingType` matches
                    // list entries back against this stored number.
                    Parent.Data.RoundingVAT = (int)value;
                }

                RecalculateAfterVatRoundingTypeChanged();
                RaisePropertyChanged(() => SelectedVatRoundingType);
            }
        }

        private List<SupportedDocumentRoundingTypeEnum> documentRoundingTypeList;

        public List<SupportedDocumentRoundingTypeEnum> DocumentRoundingTypeList
        {
            get => documentRoundingTypeList;
            set
            {
                if (documentRoundingTypeList == value) return;

                documentRoundingTypeList = value;
                RaisePropertyChanged(() => DocumentRoundingTypeList);
            }
        }

        private SupportedDocumentRoundingTypeEnum selectedDocumentRoundingType;

        /// <summary>
        /// Mirrors `SelectedVatRoundingType`, but writes `Parent.Data.RoundingDocument` and uses
        /// the document-rounding recalculation hook.
        /// </summary>
        public SupportedDocumentRoundingTypeEnum SelectedDocumentRoundingType
        {
            get => selectedDocumentRoundingType;
            set
            {
                if (selectedDocumentRoundingType == value) return;

                selectedDocumentRoundingType = value;
                if (Parent?.Data != null)
                {
                    Parent.Data.RoundingDocument = (int)value;
                }

                RecalculateAfterDocumentRoundingTypeChanged();
                RaisePropertyChanged(() => SelectedDocumentRoundingType);
            }
        }

        /// <summary>
        /// Virtual <see cref="Activity"/> for "Not Selected" option.
        /// </summary>
        protected Activity NotSelectedActivity { get; }

        /// <summary>
        /// Never left null by the setter: null is replaced by the `NotSelectedActivity` sentinel.
        /// The combo box therefore always has an entry to show, including when a `Find` lookup
        /// fails.
        /// </summary>
        private Activity selectedActivity;

        public Activity SelectedActivity
        {
            get
            {
                return selectedActivity;
            }

            set
            {
                if (value == null) value = NotSelectedActivity;
                if (selectedActivity == value) return;

                selectedActivity = value;
                if (Parent?.Data != null)
                {
                    // The sentinel stands for "no activity", so choosing it clears `ActivityGuid`
                    // to null rather than copying the sentinel's `Guid` into the document.
                    if (selectedActivity != NotSelectedActivity)
                    {
                        Parent.Data.ActivityGuid = selectedActivity.Guid;
                    }
                    else
                    {
                        Parent.Data.ActivityGuid = null;
                    }
                }

                RaisePropertyChanged(() => SelectedActivity);
            }
        }

        private List<Activity> activities;

        public List<Activity> Activities
        {
            get
            {
                return activities;
            }

            set
            {
                if (activities == value) return;

                activities = value;
                RaisePropertyChanged(() => Activities);
            }
        }

        /// <summary>
        /// Virtual <see cref="Centre"/> for "Not Selected" option.
        /// </summary>
        protected Centre NotSelectedCentre { get; }

        private Centre selectedCentre;

        public Centre SelectedCentre
        {
            get
            {
                return selectedCentre;
            }

            set
            {
                // Same null-to-sentinel rule as `SelectedActivity`. Choosing `NotSelectedCentre`
                // clears `CentreGuid`.
                if (value == null) value = NotSelectedCentre;
                if (selectedCentre == value) return;

                selectedCentre = value;
                if (Parent?.Data != null)
                {
                    if (selectedCentre != NotSelectedCentre)
                    {
                        Parent.Data.CentreGuid = selectedCentre.Guid;
                    }
                    else
                    {
                        Parent.Data.CentreGuid = null;
                    }
                }

                RaisePropertyChanged(() => SelectedCentre);
            }
        }

        private List<Centre> centres;

        public List<Centre> Centres
        {
            get
            {
                return centres;
            }

            set
            {
                if (centres == value) return;

                centres = value;
                RaisePropertyChanged(() => Centres);
            }
        }

        /// <summary>
        /// Requires all three: Czech locale, a document type implementing
        /// `IDocumentWithReverseCharge`, and either a VAT-payer company or at least one item
        /// carrying VAT-payer data. A non-payer company therefore still sees the switch once such
        /// an item exists.
        /// </summary>
        public virtual bool IsReverseChargeVisible =>
            ApplicationLocale.IsCzech
            && typeof(IDocumentWithReverseCharge).IsAssignableFrom(typeof(TDocument))
            && (App.Session.Company.PayerType == PayerTypeEnum.VatPayer || Parent.Data.HasItemWithVatPayerData());

        public virtual bool IsReverseChargeEditable => Parent.IsEditable && Parent.IsInEditMode;

        public string ReverseChargeSwitchText
        {
            get
            {
                // Documents that do not support reverse charge get an empty label instead of an
                // on/off text.
                if (!(Parent.Data is IDocumentWithReverseCharge data)) return string.Empty;

                return data.ReverseCharge ? SharedStrings.DocumentReverseChargeOnSwithText : SharedStrings.DocumentReverseChargeOffSwithText;
            }
        }

        public virtual bool IsIsDocumentSynchronizationToPhEnabledEditable => Parent.IsEditable && Parent.IsInEditMode;

        public string IsDocumentSynchronizationToPhEnabledSwitchText
        {
            get
            {
                return Parent.Data?.IsDocumentSynchronizationToPhEnabled == true
                    ? SharedStrings.DocumentIsDocumentSynchronizationToPhEnabledTrue
                    : SharedStrings.DocumentIsDocumentSynchronizationToPhEnabledFalse;
            }
        }

        /// <summary>
        /// VAT rounding needs both the parent's VAT permission and a licence `MphVariant` other
        /// than `None`. Document rounding needs only the licence condition.
        /// </summary>
        public virtual bool IsVatRoundingTypeVisible => Parent.IsVatViewModelAllowed && App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None;

        public virtual bool IsDocumentRoundingTypeVisible => App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None;

        public virtual bool IsRoundingEditable
        {
            get
            {
                if (!Parent.IsEditable || !Parent.IsInEditMode) return false;

                // Foreign-currency documents lock rounding even in edit mode. `HandleDataChange`
                // re-raises this flag when `ExchangeRate` changes, so the view re-reads it.
                if (Parent.Data is IForeignCurrencyDocument document && document.IsDocumentInForeignCurrency) return false;

                return true;
            }
        }

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentDetailViewChildModelBase{TDocument,TDocumentItem,TParentDocumentViewModel,TNumericalSeries,TDocumentFactory,TDocumentItemViewModel}"/> class.
        /// </summary>
        protected DocumentDetailViewChildModelBase()
        {
            // The sentinels are created once per instance and only their `Code` is set. The
            // selection setters and the list loaders recognise them by comparing against these
            // exact properties.
            NotSelectedActivity = new Activity() { Code = SharedStrings.NotSelected };
            NotSelectedCentre = new Centre() { Code = SharedStrings.NotSelected };
        }

        #endregion

        #region Public methods and operators
        /// <inheritdoc />
        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Only changes to the parent's `IsEditable` or `IsInEditMode` matter here. Re-raising
            // the flags below makes the bindings re-evaluate them against the new parent state.
            if (args.PropertyName.In(nameof(EntityViewModelBase<TDocument, NavigationParentItemDetail>.IsEditable), nameof(EntityViewModelBase<TDocument, NavigationParentItemDetail>.IsInEditMode)))
            {
                RaisePropertyChanged(() => IsReverseChargeEditable);
                RaisePropertyChanged(() => IsActivityEditable);
                RaisePropertyChanged(() => IsCentreEditable);
                RaisePropertyChanged(() => IsContractEditable);
                RaisePropertyChanged(() => IsIsDocumentSynchronizationToPhEnabledEditable);
                RaisePropertyChanged(() => IsRoundingEditable);
            }
        }

        /// <inheritdoc />
        public override void HandleDataChange(ParentDataChanged e)
        {
            // The branches form an else-if chain, so one change notification triggers at most one
            // of them. The rounding-info check after the chain runs independently for every
            // notification. A cleared `ActivityGuid` or `CentreGuid` (no value) is not reselected
            // here.
            if (e.Property.Equals(nameof(Document<TDocumentItem>.ActivityGuid)) && Parent.Data.ActivityGuid.HasValue)
            {
                PreselectActivity();
            }
            else if (e.Property.Equals(nameof(Document<TDocumentItem>.CentreGuid)) && Parent.Data.CentreGuid.HasValue)
            {
                PreselectCentre();
            }
            else if (e.Property == nameof(IDocumentWithReverseCharge.ReverseCharge))
            {
                // The label is refreshed before the dialog logic runs, so the switch text reflects
                // the new state while the user is still being asked about the items.
                RaisePropertyChanged(() => ReverseChargeSwitchText);
                OnReverseChargeChanged();
            }
            else if (e.Property.Equals(nameof(Document<TDocumentItem>.IsDocumentSynchronizationToPhEnabled)))
            {
                RaisePropertyChanged(() => IsDocumentSynchronizationToPhEnabledSwitchText);
            }
            else if (e.Property.Equals(nameof(Document<TDocumentItem>.PhSyncDate)))
            {
                RaisePropertyChanged(() => IsIsDocumentSynchronizationToPhEnabledEditable);
            }
            else if (e.Property.Equals(nameof(Document<TDocumentItem>.RoundingDocument)))
            {
                PreselectDocumentRoundingType();
            }
            else if (e.Property.Equals(nameof(Document<TDocumentItem>.RoundingVAT)))
            {
                PreselectVatRoundingType();
            }
            else if (Parent.Data is IForeignCurrencyDocument && e.Property == nameof(IForeignCurrencyDocument.ExchangeRate))
            {
                RaisePropertyChanged(() => IsRoundingEditable);
            }

            // By default this fires only for `Date` changes. Subclasses widen the trigger by
            // overriding `ShouldSetRoundingInfoOnDataChange`.
            if (ShouldSetRoundingInfoOnDataChange(e))
            {
                SetRoundingInfoOnDateChange();
            }
        }

        /// <summary>
        /// Hook for subclasses. Returning true makes `HandleDataChange` call
        /// `SetRoundingInfoOnDateChange` for that change.
        /// </summary>
        protected virtual bool ShouldSetRoundingInfoOnDataChange(ParentDataChanged e)
        {
            return e.Property == nameof(Document<TDocumentItem>.Date);
        }

        private void OnReverseChargeChanged()
        {
            // Runs only for the Czech locale and only for documents that support reverse charge.
            if (!ApplicationLocale.IsCzech || !(Parent.Data is IDocumentWithReverseCharge document)) return;

            // The user is asked only when the items disagree with the new document flag. Example:
            // if the flag is switched on and every item is already reverse charge, no dialog
            // appears. When switching off, the dialog appears only if the default price type is
            // not `WithoutVAT`.
            if (document.ReverseCharge)
            {
                if (Parent.Data.Items.Any(i => !i.ReverseCharge)) ShowReverseChargeTurnedOnDialog();
            }
            else if (Parent.DocumentService.GetDefaultPriceVatTypeForDocument() != PriceVatTypeEnum.WithoutVAT)
            {
                if (Parent.Data.Items.Any(i => i.ReverseCharge)) ShowReverseChargeTurnedOffDialog();
            }
        }

        /// <summary>
        /// Runs without the caller waiting for it. Items change only after the user answers Yes,
        /// and answering No leaves every item as it was.
        /// </summary>
        private async void ShowReverseChargeTurnedOnDialog()
        {
            var shouldTurnItemsToReverseCharge = await UserInteractionService.ShowYesNoDialogAsync(
                string.Empty,
                SharedStrings.DocumentReverseChargeTurnedOnDialogText);

            if (!shouldTurnItemsToReverseCharge) return;

            // Only items not yet reverse charge are converted. Each converted item stops paying
            // VAT. On a received document its VAT rate is also set to 0 and any user-modified-VAT
            // mark is cleared, so the rate is not treated as a manual edit.
            foreach (var item in Parent.Data.Items.Where(i => !i.ReverseCharge))
            {
                item.ReverseCharge = true;
                item.PayVAT = false;
                if (Parent.DocumentService.IsReceivedDocument)
                {
                    item.RateVAT = 0;
                    if (item is IVatModifiedByUserSupport vatModifiedSupport && vatModifiedSupport.IsVatModifiedByUser) vatModifiedSupport.IsVatModifiedByUser = false;
                }

                // Each item is pushed to the items view model one by one. The whole document is
                // recalculated once, after the loop.
                Parent.ItemsViewModel.ChangeDocumentItem(item);
            }

            Parent.RecalculateDocumentItemsAndRecapitulation(null, DocumentCalculationReason.Unspecified);
        }

        private async void ShowReverseChargeTurnedOffDialog()
        {
            // The price type is inserted into the dialog text so the user sees which pricing the
            // items will return to.
            var priceInDocumentText = Parent.DocumentService.GetDefaultPriceVatTypeForDocument().ToPayVatBool() ? SharedStrings.PriceTypeWithDPH : SharedStrings.PriceTypeNoDPH;
            var shouldTurnItemsToReverseCharge = await UserInteractionService.ShowYesNoDialogAsync(
                string.Empty,
                string.Format(SharedStrings.DocumentReverseChargeTurnedOffDialogText, priceInDocumentText));

            if (!shouldTurnItemsToReverseCharge) return;

            foreach (var item in Parent.Data.Items.Where(i => i.ReverseCharge))
            {
                item.ReverseCharge = false;
                // Each reverted item gets `PayVAT` from the default price type. On a received
                // document its rate is reset to the company's rate for received documents.
                item.PayVAT = Parent.DocumentService.GetDefaultPriceVatTypeForDocument().ToPayVatBool();
                if (Parent.DocumentService.IsReceivedDocument) item.RateVAT = (int)App.Session.Company.VatRateForReceivedDocuments;

                Parent.ItemsViewModel.ChangeDocumentItem(item);
            }

            Parent.RecalculateDocumentItemsAndRecapitulation(null, DocumentCalculationReason.Unspecified);
        }

        /// <summary>
        /// Loads additional info from given <see cref="BusinessPartner"/> (if it matters).
        /// </summary>
        /// <param name="businessPartner"><see cref="BusinessPartner"/> to load data from.</param>
        public void LoadAdditionalInfoFromBusinessPartner(BusinessPartner businessPartner)
        {
            // Acts only when the partner carries an activity or centre that differs from the
            // current selection. Example: a partner with the same centre but a different activity
            // passes this check. Both assignments then run, but re-setting the unchanged centre
            // returns early in its setter.
            if ((businessPartner.ActivityGuid.HasValue && (SelectedActivity?.Guid != businessPartner.ActivityGuid.Value))
                || (businessPartner.CentreGuid.HasValue && (SelectedCentre?.Guid != businessPartner.CentreGuid.Value)))
            {
                if (businessPartner.ActivityGuid.HasValue)
                {
                    // If the partner's activity is not in the list, or the list was never loaded,
                    // `Find` yields null and the setter falls back to `NotSelectedActivity`. This
                    // clears the document's `ActivityGuid`.
                    SelectedActivity = Activities?.Find(x => x.Guid == businessPartner.ActivityGuid.Value);
                }

                if (businessPartner.CentreGuid.HasValue)
                {
                    SelectedCentre = Centres?.Find(x => x.Guid == businessPartner.CentreGuid.Value);
                }
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void HandleParentChange(ParentDataObjectChanged e)
        {
            // Called when the parent swaps in another data object. Nothing is refreshed while
            // there is no document.
            if (Parent?.Data is null) return;

            RaisePropertyChanged(() => ReverseChargeSwitchText);
            RaisePropertyChanged(() => IsContractVisible);
            RaisePropertyChanged(() => IsDocumentSynchronizationToPhEnabledSwitchText);
            // Rounding selections are re-derived from the new document's stored values. Activity
            // and centre are not re-selected on this path.
            PreselectDocumentRoundingType();
            PreselectVatRoundingType();
        }

        /// <inheritdoc />
        public override Task LoadAdditionalData()
        {
            // Order matters. Each preselect step returns early while its list is null, so every
            // list must be loaded before the selections are derived from the document.
            base.LoadAdditionalData();
            LoadVatRoundingTypeList();
            LoadDocumentRoundingTypeList();
            LoadActivityList();
            LoadCentreList();
            PreselectActivity();
            PreselectCentre();
            PreselectVatRoundingType();
            PreselectDocumentRoundingType();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads <see cref="Activity"/> list.
        /// </summary>
        private void LoadActivityList()
        {
            // The list is skipped only when the company does not use activities and the document
            // has no activity. A document that still holds an activity gets the list anyway, so
            // its value can be displayed.
            if (!App.Session.Company.IsActivityUsed && Parent.Data?.ActivityGuid.IsNullOrEmpty() == true)
            {
                return;
            }

            // Deleted activities are left out. If the document refers to a deleted one, `Find` in
            // `PreselectActivity` yields null and the selection falls back to
            // `NotSelectedActivity`.
            var activityList = App.Session.Activities.Where(x => !x.IsDeleted()).ToList();

            // With no usable activities, `Activities` stays unset, the sentinel is not added, and
            // `PreselectActivity` then does nothing.
            if (activityList.Any())
            {
                activityList.Insert(0, NotSelectedActivity);

                Activities = activityList;
            }
        }

        /// <summary>
        /// Pre-selects item in <see cref="Activities"/> based on <see cref="Document{T}.ActivityGuid"/>.
        /// </summary>
        public void PreselectActivity()
        {
            if (Parent.Data != null && Activities != null)
            {
                // The user's default activity applies only to an unsaved document (`Guid` empty)
                // that has no activity yet. A saved document always shows its stored value, or
                // `NotSelectedActivity` if that value is null or not in the list.
                if (App.Session.UserInfo.DefaultActivityGuid.HasValue && !Parent.Data.ActivityGuid.HasValue && Parent.Data.Guid == Guid.Empty)
                {
                    SelectedActivity = Activities.Find(x => x.Guid == App.Session.UserInfo.DefaultActivityGuid.Value);
                }
                else
                {
                    SelectedActivity = Activities.Find(x => x.Guid == Parent.Data.ActivityGuid);
                }
            }
        }

        /// <summary>
        /// Loads <see cref="Centre"/> list.
        /// </summary>
        private void LoadCentreList()
        {
            // Same rule as `LoadActivityList`: the list is skipped only when centres are unused
            // and the document has none.
            if (!App.Session.Company.IsCentreUsed && Parent.Data?.CentreGuid.IsNullOrEmpty() == true)
            {
                return;
            }

            var centreList = App.Session.Centres.Where(x => !x.IsDeleted()).ToList();

            if (centreList.Any())
            {
                centreList.Insert(0, NotSelectedCentre);

                Centres = centreList;
            }
        }

        /// <summary>
        /// Pre-selects item in <see cref="Centres"/> based on <see cref="Document{T}.CentreGuid"/>.
        /// </summary>
        public void PreselectCentre()
        {
            if (Parent.Data != null && Centres != null)
            {
                // The user's default centre is used only for a new, unsaved document that has no
                // centre. Otherwise the stored `CentreGuid` is looked up, and a miss falls back to
                // `NotSelectedCentre`.
                if (App.Session.UserInfo.DefaultCentreGuid.HasValue && !Parent.Data.CentreGuid.HasValue && Parent.Data.Guid == Guid.Empty)
                {
                    SelectedCentre = Centres.Find(x => x.Guid == App.Session.UserInfo.DefaultCentreGuid.Value);
                }
                else
                {
                    SelectedCentre = Centres.Find(x => x.Guid == Parent.Data.CentreGuid);
                }
            }
        }

        private void SetRoundingInfoOnDateChange()
        {
            // Rounding info is not recomputed for the Czech locale or for documents in a foreign
            // currency. A new calculation service is created for each call from the current
            // document.
            if (ApplicationLocale.IsCzech) return;
            if (Parent.Data is IForeignCurrencyDocument document && document.IsDocumentInForeignCurrency) return;

            var calculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Parent.Data);
            calculationService.SetRoundingInfo(Parent.Data, null);
        }

        public void PreselectVatRoundingType()
        {
            var doc = Parent.Data;
            // `RoundingVAT` is nullable. A null value, or a list that is not loaded yet, leaves
            // the current selection untouched.
            if (doc?.RoundingVAT == null || VatRoundingTypeList == null) return;

            // `List.Find` returns the enum's default value when no entry matches the stored
            // number. Assigning it goes through the setter, which writes that value back into
            // `RoundingVAT`.
            SelectedVatRoundingType = VatRoundingTypeList.Find(x => (int)x == Parent.Data.RoundingVAT);
            // Also called directly because the setter returns early when the value is unchanged.
            // That early return would otherwise skip the recalculation. The guard in the
            // recalculate method still limits it to edit mode.
            RecalculateAfterVatRoundingTypeChanged();
        }

        public void PreselectDocumentRoundingType()
        {
            var doc = Parent.Data;
            // Same flow as `PreselectVatRoundingType`, applied to `RoundingDocument` and
            // `DocumentRoundingTypeList`.
            if (doc?.RoundingDocument == null || DocumentRoundingTypeList == null) return;

            SelectedDocumentRoundingType = DocumentRoundingTypeList.Find(x => (int)x == Parent.Data.RoundingDocument);
            RecalculateAfterDocumentRoundingTypeChanged();
        }

        protected void RecalculateAfterVatRoundingTypeChanged()
        {
            // Recalculation happens only in edit mode and only while the parent is not suppressing
            // recapitulation. Preselecting values in read-only view therefore never alters the
            // totals.
            if (Parent.IsInEditMode && !Parent.IsRecapitulationCalculationSuppressed)
            {
                Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
            }
        }

        protected void RecalculateAfterDocumentRoundingTypeChanged()
        {
            if (Parent.IsInEditMode && !Parent.IsRecapitulationCalculationSuppressed)
            {
                Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
            }
        }

        protected virtual void LoadVatRoundingTypeList()
        {
            // Keeps only the two mid-point VAT rounding types.
            var vatRoundingTypes = EnumHelper.GetEnumValuesAsList<SupportedVatRoundingTypeEnum>()
                .Where(x => x.In(SupportedVatRoundingTypeEnum.AlgorithmicMidPoint, SupportedVatRoundingTypeEnum.FinancialMidPoint)).ToList();
            // A stored VAT rounding value other than 0 or `AlgorithmicMidPoint` is added at index
            // 2, after the two kept entries, so the document's existing setting stays selectable.
            if (Parent?.Data?.RoundingVAT != null && Parent.Data.RoundingVAT.NotIn(0, (int)SupportedVatRoundingTypeEnum.AlgorithmicMidPoint))
            {
                var roundingDocument = (SupportedVatRoundingTypeEnum)Enum.ToObject(typeof(SupportedVatRoundingTypeEnum), Parent.Data.RoundingVAT.Value);
                vatRoundingTypes.Insert(2, roundingDocument);
            }

            VatRoundingTypeList = vatRoundingTypes;
        }

        protected virtual void LoadDocumentRoundingTypeList()
        {
            List<SupportedDocumentRoundingTypeEnum> documentRoundingTypes;

            // The Slovak locale offers every document rounding type. `FinancialRounding` is moved
            // to index 4. Example: if it sat at index 6, it is removed there and re-inserted as
            // the fifth entry.
            if (ApplicationLocale.IsSlovak)
            {
                documentRoundingTypes = EnumHelper.GetEnumValuesAsList<SupportedDocumentRoundingTypeEnum>();
                var financialRounding = documentRoundingTypes.FirstOrDefault(i => i == SupportedDocumentRoundingTypeEnum.FinancialRounding);
                documentRoundingTypes.Remove(financialRounding);
                documentRoundingTypes.Insert(4, financialRounding);
                DocumentRoundingTypeList = documentRoundingTypes;
                return;
            }

            // All other locales start from just three types: `None`, `Math2One` and
            // `FinancialRounding`.
            documentRoundingTypes = EnumHelper.GetEnumValuesAsList<SupportedDocumentRoundingTypeEnum>().Where(i =>
                i.In(SupportedDocumentRoundingTypeEnum.None,
                    SupportedDocumentRoundingTypeEnum.Math2One,
                    SupportedDocumentRoundingTypeEnum.FinancialRounding)).ToList();

            // A stored value outside 0, 1, 7 and 4 is appended so that
            // `PreselectDocumentRoundingType` can still find the document's current setting in the
            // list.
            if (Parent?.Data?.RoundingDocument != null && Parent.Data.RoundingDocument.NotIn(0, 1, 7, 4))
            {
                var roundingDocument = (SupportedDocumentRoundingTypeEnum)Enum.ToObject(typeof(SupportedDocumentRoundingTypeEnum), Parent.Data.RoundingDocument.Value);
                documentRoundingTypes.Add(roundingDocument);
            }

            DocumentRoundingTypeList = documentRoundingTypes;
        }

        #endregion
    }
}
