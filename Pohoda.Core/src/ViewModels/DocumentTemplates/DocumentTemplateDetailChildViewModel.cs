/*
 * Keeps a document template's centre and activity pickers, reverse-charge switch and rounding
 * selectors in step with the parent view model's data object. LoadAdditionalData fills the centre
 * and activity lists from the session, then preselects each picker from the template's stored guid
 * or the user's default. The selection setters write the chosen guid back into Parent.Data. Parent
 * property changes re-raise the editability flags, and data changes on ActivityGuid, CentreGuid or
 * ReverseCharge re-sync a picker or offer to flip reverse charge on the items. The preselect
 * methods do nothing until their list is loaded, so the lists must be filled first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateDetailChildViewModel : ChildViewModelBase<DocumentTemplateViewModel>
    {
        /// <summary>
        /// The contract field is editable only when the company uses contracts and the parent is
        /// both editable and in edit mode.
        /// </summary>
        public bool IsContractEditable => App.Session.Company.IsContractUsed && Parent.IsEditable && Parent.IsInEditMode;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true when the company uses contracts, or
        /// when a saved template (non-empty Guid) already holds a non-blank contract. For example,
        /// a saved template with a contract stays visible after the company stops using contracts.
        /// </summary>
        public bool IsContractVisible =>
            App.Session.Company.IsContractUsed || Parent.Data?.Contract?.IsNullOrWhiteSpace() == false && Parent.Data?.Guid.IsEmpty() == false;

        public bool IsCentreEditable => App.Session.Company.IsCentreUsed && Parent.IsEditable && Parent.IsInEditMode;

        private List<Centre> centres;

        public List<Centre> Centres
        {
            get { return centres; }
            set
            {
                if (centres == value)
                    return;
                centres = value;
                RaisePropertyChanged(() => Centres);
            }
        }

        /// <summary>
        /// This placeholder is inserted first in Centres and is compared by reference. Selecting it
        /// clears CentreGuid instead of storing the placeholder's own Guid.
        /// </summary>
        protected Centre NotSelectedCentre { get; }

        private Centre selectedCentre;

        public Centre SelectedCentre
        {
            get { return selectedCentre; }
            set
            {
                // A null selection becomes the placeholder, so the picker never shows blank. This
                // covers Find returning null when the stored guid is not in the list.
                if (value == null)
                    value = NotSelectedCentre;

                if (selectedCentre == value)
                    return;

                selectedCentre = value;

                // The guid is written into the data before the change notification. When there is
                // no data object yet, only the view model field changes.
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

        // activity

        public bool IsActivityEditable => App.Session.Company.IsActivityUsed && Parent.IsEditable && Parent.IsInEditMode;

        /// <summary>
        /// This works like NotSelectedCentre: it is a reference-compared placeholder at index 0 of
        /// Activities, and choosing it sets ActivityGuid to null.
        /// </summary>
        protected Activity NotSelectedActivity { get; }

        private Activity selectedActivity;

        public Activity SelectedActivity
        {
            get { return selectedActivity; }
            set
            {
                if (value == null)
                    value = NotSelectedActivity;

                if (selectedActivity == value)
                    return;

                selectedActivity = value;

                if (Parent?.Data != null)
                {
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
            get { return activities; }
            set
            {
                if (activities == value)
                    return;
                activities = value;
                RaisePropertyChanged(() => Activities);
            }
        }

        /// <summary>
        /// A null Data or Items list yields false through the null-conditional chain and the ==
        /// true comparison.
        /// </summary>
        public bool IsReverseChargeVisible
        {
            get
            {
                // Reverse charge applies only under the Czech locale. VAT payers always see it,
                // and other payers see it only when some item carries a non-zero VAT rate.
                if (!Util.ApplicationLocale.IsCzech)
                    return false;
                if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
                    return true;

                return Parent?.Data?.Items?.Any(i => i.RateVat != 0) == true;
            }
        }

        public virtual bool IsReverseChargeEditable => Parent.IsEditable && Parent.IsInEditMode;

        /// <summary>
        /// This text is re-raised from HandleDataChange and LoadAdditionalData, because nothing
        /// else notifies when ReverseCharge flips.
        /// </summary>
        public string ReverseChargeSwitchText =>
            Parent?.Data?.ReverseCharge == true ? SharedStrings.DocumentReverseChargeOnSwithText : SharedStrings.DocumentReverseChargeOffSwithText;

        /// <summary>
        /// VAT rounding needs both VAT-payer status and a licence variant other than None. Document
        /// rounding needs only the licence.
        /// </summary>
        public bool IsVatRoundingTypeVisible =>
            App.Session.Company.PayerType == PayerTypeEnum.VatPayer && App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None;

        public bool IsDocumentRoundingTypeVisible => App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None;
        /// <summary>
        /// VAT rounding is locked for foreign-currency templates. A null Data counts as not
        /// foreign.
        /// </summary>
        public bool IsVatRoundingTypeEditable => Parent.IsEditable && Parent.IsInEditMode && Parent.Data?.IsInForeignCurrency != true;

        private SupportedVatRoundingTypeEnum selectedVatRoundingType;

        public SupportedVatRoundingTypeEnum SelectedVatRoundingType
        {
            get { return selectedVatRoundingType; }
            set
            {
                if (selectedVatRoundingType == value)
                    return;

                selectedVatRoundingType = value;
                RaisePropertyChanged(() => SelectedVatRoundingType);
            }
        }

        private List<SupportedVatRoundingTypeEnum> vatRoundingTypeList;

        /// <summary>
        /// The list is built from all enum values on first access and then cached.
        /// </summary>
        public List<SupportedVatRoundingTypeEnum> VatRoundingTypeList =>
            vatRoundingTypeList ?? (vatRoundingTypeList = EnumHelper.GetEnumValuesAsList<SupportedVatRoundingTypeEnum>());

        private SupportedDocumentRoundingTypeEnum selectedDocumentRoundingType;

        /// <summary>
        /// These attributes supply the label and the enum range check used by validation.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentRoundingType))]
        [RangeEnum(typeof(SupportedDocumentRoundingTypeEnum))]
        public SupportedDocumentRoundingTypeEnum SelectedDocumentRoundingType
        {
            get { return selectedDocumentRoundingType; }
            set
            {
                if (selectedDocumentRoundingType == value)
                    return;

                selectedDocumentRoundingType = value;
                RaisePropertyChanged(() => SelectedDocumentRoundingType);
            }
        }

        private List<SupportedDocumentRoundingTypeEnum> supportedDocumentRoundingTypeEnumList;

        public List<SupportedDocumentRoundingTypeEnum> SupportedDocumentRoundingTypeEnumList =>
            supportedDocumentRoundingTypeEnumList ??
            (supportedDocumentRoundingTypeEnumList = EnumHelper.GetEnumValuesAsList<SupportedDocumentRoundingTypeEnum>());

        /// <summary>
        /// The placeholders are created before any list loading, so the setters' reference
        /// comparisons against them work from the start.
        /// </summary>
        public DocumentTemplateDetailChildViewModel()
        {
            NotSelectedActivity = new Activity { Code = SharedStrings.NotSelected };
            NotSelectedCentre = new Centre { Code = SharedStrings.NotSelected };
        }

        /// <summary>
        /// Only IsEditable and IsInEditMode changes refresh the flags that depend on them. Other
        /// parent properties are passed to the base class only.
        /// </summary>
        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            if (args.PropertyName.In(nameof(Parent.IsEditable), nameof(Parent.IsInEditMode)))
            {
                RaisePropertyChanged(() => IsActivityEditable);
                RaisePropertyChanged(() => IsCentreEditable);
                RaisePropertyChanged(() => IsContractEditable);
                RaisePropertyChanged(() => IsReverseChargeEditable);
                RaisePropertyChanged(() => IsReverseChargeVisible);
            }
        }

        /// <summary>
        /// IsContractVisible depends on the data object's Guid and Contract, so it is refreshed
        /// whenever a new, non-null data object arrives.
        /// </summary>
        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent?.Data == null)
                return;

            RaisePropertyChanged(() => IsContractVisible);
        }

        /// <summary>
        /// A picker is re-synced only when its guid gains a value. Setting ActivityGuid or
        /// CentreGuid to null leaves the current selection untouched. A handled guid change returns
        /// early, so the reverse-charge check is skipped for that event.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged e)
        {
            if (e.Property.Equals(nameof(DocumentTemplate.ActivityGuid)))
            {
                if (Parent.Data.ActivityGuid.HasValue)
                {
                    PreselectActivity();
                    return;
                }
            }
            if (e.Property.Equals(nameof(DocumentTemplate.CentreGuid)))
            {
                if (Parent.Data.CentreGuid.HasValue)
                {
                    PreselectCentre();
                    return;
                }
            }

            if (e.Property == nameof(DocumentTemplate.ReverseCharge))
            {
                RaisePropertyChanged(() => ReverseChargeSwitchText);
                OnReverseChargeChanged();
            }
        }

        /// <summary>
        /// This is async void, started without awaiting from HandleDataChange, so the dialog runs
        /// after the data change has already been applied. Turning reverse charge on prompts only
        /// if some item lacks it. Turning it off prompts only if the company sets a price VAT type
        /// for issued documents and some item still has reverse charge.
        /// </summary>
        private async void OnReverseChargeChanged()
        {
            if (!Util.ApplicationLocale.IsCzech)
                return;

            if (Parent.Data.ReverseCharge)
            {
                if (Parent.Data.Items.Any(i => !i.ReverseCharge))
                {
                    await ShowReverseChargeTurnedOnDialogAsync();
                }
            }
            else
            {
                if (App.Session.Company.PriceVatTypeForIssuedDocuments != PriceVatTypeEnum.NotSpecified)
                {
                    if (Parent.Data.Items.Any(i => i.ReverseCharge))
                    {
                        await ShowReverseChargeTurnedOffDialogAsync();
                    }
                }
            }
        }

        /// <summary>
        /// If the user answers no, the items keep their flags while the template flag stays
        /// changed. If yes, every non-reverse-charge item is switched on with PayVat cleared, then
        /// the parent recalculates items and recapitulation.
        /// </summary>
        private async Task ShowReverseChargeTurnedOnDialogAsync()
        {
            if (!await UserInteractionService.ShowYesNoDialogAsync(
                    string.Empty,
                    SharedStrings.DocumentReverseChargeTurnedOnDialogText))
                return;

            foreach (var documentTemplateItem in Parent.Data.Items.Where(i => !i.ReverseCharge))
            {
                documentTemplateItem.ReverseCharge = true;
                documentTemplateItem.PayVat = false;
            }

            await Parent.RecalculateDocumentTemplateItemsAndRecapitulationAsync();
        }

        private async Task ShowReverseChargeTurnedOffDialogAsync()
        {
            // The company's price VAT type picks the with-VAT or without-VAT label inserted into
            // the dialog text. The same setting gives each item's PayVat below.
            var priceTypeString = App.Session.Company.PriceVatTypeForIssuedDocuments.ToPayVatBool()
                ? SharedStrings.PriceTypeWithDPH
                : SharedStrings.PriceTypeNoDPH;

            if (!await UserInteractionService.ShowYesNoDialogAsync(
                    string.Empty,
                    string.Format(SharedStrings.DocumentReverseChargeTurnedOffDialogText, priceTypeString)))
                return;

            foreach (var documentTemplateItem in Parent.Data.Items.Where(i => i.ReverseCharge))
            {
                documentTemplateItem.ReverseCharge = false;
                documentTemplateItem.PayVat = App.Session.Company.PriceVatTypeForIssuedDocuments.ToPayVatBool();
            }

            await Parent.RecalculateDocumentTemplateItemsAndRecapitulationAsync();
        }

        /// <summary>
        /// The lists are loaded before the preselect calls, because PreselectActivity and
        /// PreselectCentre return without choosing while their list is null. All work here is
        /// synchronous, so a completed task is returned.
        /// </summary>
        public override Task LoadAdditionalData()
        {
            base.LoadAdditionalData();
            LoadActivityList();
            LoadCentreList();
            PreselectActivity();
            PreselectCentre();
            PreselectDefaultDocumentRoundingType();
            PreselectVatRoundingType();
            RaisePropertyChanged(() => ReverseChargeSwitchText);
            return Task.CompletedTask;
        }

        private void LoadActivityList()
        {
            // Loading is skipped only when the company does not use activities and the template
            // has no activity guid. A template that already has one still gets a list, so the
            // stored value can be shown. If Data is null, the comparison is false and the list
            // loads.
            if (!App.Session.Company.IsActivityUsed && Parent.Data?.ActivityGuid.IsNullOrEmpty() == true)
                return;

            var activitiesList = App.Session.Activities.Where(x => !x.IsDeleted()).ToList();
            // When no undeleted activity exists, Activities stays null and PreselectActivity then
            // returns early.
            if (activitiesList.Any())
            {
                activitiesList.Insert(0, NotSelectedActivity);
                Activities = activitiesList;
            }
        }

        public void PreselectActivity()
        {
            if (Parent.Data == null || Activities == null)
            {
                return;
            }

            // The user's default activity applies only to a new template (Guid.Empty) that has no
            // activity yet. Otherwise the stored guid is looked up. A null or unknown guid finds
            // nothing, and the setter turns that into the placeholder.
            if (App.Session.UserInfo.DefaultActivityGuid.HasValue &&
                !Parent.Data.ActivityGuid.HasValue && Parent.Data.Guid == Guid.Empty)
            {
                SelectedActivity = Activities.Find(x => x.Guid == App.Session.UserInfo.DefaultActivityGuid.Value);
            }
            else
            {
                SelectedActivity = Activities.Find(x => x.Guid == Parent.Data.ActivityGuid);
            }
        }

        private void LoadCentreList()
        {
            // This mirrors LoadActivityList: a template that already has a centre guid loads the
            // list even when the company does not use centres.
            if (!App.Session.Company.IsCentreUsed && Parent.Data?.CentreGuid.IsNullOrEmpty() == true)
                return;

            var centreList = App.Session.Centres.Where(x => !x.IsDeleted()).ToList();
            if (centreList.Any())
            {
                centreList.Insert(0, NotSelectedCentre);
                Centres = centreList;
            }
        }

        public void PreselectCentre()
        {
            if (Parent.Data == null || Centres == null)
            {
                return;
            }

            // This follows the same rule as PreselectActivity, using the user's default centre
            // only for a new template without a centre.
            if (App.Session.UserInfo.DefaultCentreGuid.HasValue &&
                !Parent.Data.CentreGuid.HasValue && Parent.Data.Guid == Guid.Empty)
            {
                SelectedCentre = Centres.Find(x => x.Guid == App.Session.UserInfo.DefaultCentreGuid.Value);
            }
            else
            {
                SelectedCentre = Centres.Find(x => x.Guid == Parent.Data.CentreGuid);
            }
        }

        private void PreselectDefaultDocumentRoundingType()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            // The stored rounding value is cast by its number into the supported enum. A null Data
            // leaves the previous selection in place.
            SelectedDocumentRoundingType = (SupportedDocumentRoundingTypeEnum)Parent.Data.RoundingDocument.Value;
        }

        public void PreselectVatRoundingType()
        {
            // When no VAT rounding is stored, the current selection is kept rather than reset.
            if (Parent?.Data?.RoundingVat == null)
            {
                return;
            }

            SelectedVatRoundingType = (SupportedVatRoundingTypeEnum)Parent.Data.RoundingVat.Value;
        }
    }
}
