/*
 * Provides the shared screen for editing one line item of a document, generic over the document,
 * item, item view model and factory types. InitUISpecific looks up the field views, attaches input
 * filters and builds the ordered list of fields checked for errors. EnableUISpecific then enables
 * each field from the view model's permission flags and moves focus. ViewModelOnPropertyChanged
 * ties these together: it re-runs the enabling when the item template or data changes, leaves edit
 * mode when the item stops being editable, and focuses the first invalid field when errors change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views
{
    /// <summary>
    /// TDocumentFactory must be a DocumentFactory for the same document and item pair as the view
    /// model, so all four type arguments have to agree.
    /// </summary>
    public abstract class DocumentItemActivity<TDocument, TDocumentItem, TDocumentItemViewModel, TDocumentFactory> :
        EntityTabbedActivity<TDocumentItem, TDocumentItemViewModel, DocumentItemViewModelInitParam>
        where TDocumentItem : DocumentItem, new()
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
    {
        /// <summary>
        /// The save/edit action menu appears only while the view model is in edit mode.
        /// </summary>
        protected override bool ShouldShowSaveEditActionMenu => ViewModel.IsInEditMode;

        /// <summary>
        /// Fields typed as plain View are only switched on and off here; the MultiLineTextView
        /// fields are also used for input filters, error lookup or focus.
        /// </summary>
        private View codeMultiLineTextView;
        private View unitEditText;
        private View vatTypeSpinner;
        private View rateVatSpinner;
        private MultiLineTextView quantityEditText;
        private MultiLineTextView unitPriceEditText;
        private MultiLineTextView discountEditText;
        private MultiLineTextView nameEditText;
        private MultiLineTextView noteMultiLineTextView;
        /// <summary>
        /// Delivered quantity is never enabled by EnableUISpecific, but it is still in the
        /// error-check list.
        /// </summary>
        private MultiLineTextView deliveredQuantityEditText;
        private View activitySpinner;
        private View centreSpinner;

        /// <summary>
        /// The order of this list sets focus priority: NotifyError focuses the first entry whose
        /// Error is not blank.
        /// </summary>
        private readonly List<MultiLineTextView> toCheck = new List<MultiLineTextView>();

        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_documentitem;
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

            if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.ItemTemplate)))
                EnableUISpecific(ViewModel.IsInEditMode);
            else if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.Data)))
            {
                // A Data notification re-runs the enabling only when Data is not null.
                if (ViewModel.Data != null)
                    EnableUISpecific(ViewModel.IsInEditMode);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.IsEditable)))
            {
                // An item that becomes non-editable while being edited is taken out of edit mode.
                if (ViewModel.IsInEditMode && !ViewModel.IsEditable)
                    ViewModel.IsInEditMode = false;
            }
            else if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.Errors)))
                NotifyError();
        }

        protected override void InitUISpecific(Bundle bundle)
        {
            nameEditText = FindViewById<MultiLineTextView>(Resource.Id.nameMultiLineTextView);
            codeMultiLineTextView = FindViewById(Resource.Id.codeMultiLineTextView);
            unitEditText = FindViewById(Resource.Id.unitEditText);
            rateVatSpinner = FindViewById(Resource.Id.rateVatSpinner);
            vatTypeSpinner = FindViewById(Resource.Id.vatTypeSpinner);
            activitySpinner = FindViewById(Resource.Id.activitySpinner);
            centreSpinner = FindViewById(Resource.Id.centreSpinner);
            noteMultiLineTextView = FindViewById<MultiLineTextView>(Resource.Id.noteMultiLineTextView);

            // The activity and centre spinners start disabled until EnableUISpecific applies
            // CanEditProperties.
            activitySpinner.Enabled = false;
            centreSpinner.Enabled = false;

            quantityEditText = FindViewById<MultiLineTextView>(Resource.Id.quantityEditText);
            deliveredQuantityEditText = FindViewById<MultiLineTextView>(Resource.Id.deliveredQuantityEditText);
            unitPriceEditText = FindViewById<MultiLineTextView>(Resource.Id.unitPriceEditText);
            discountEditText = FindViewById<MultiLineTextView>(Resource.Id.discountEditText);

            // The null-conditional calls skip a field missing from the layout. Quantity and
            // discount get the general InputFilter, while unit price gets the price-specific
            // filter.
            quantityEditText?.SetFilters(InputHelper.InputFilter);
            unitPriceEditText?.AddFilters(InputHelper.InputFilterPrice);
            discountEditText?.SetFilters(InputHelper.InputFilter);

            // Clearing first keeps repeated initialisation from adding the same views twice.
            toCheck.Clear();
            toCheck.Add(nameEditText);
            toCheck.Add(quantityEditText);
            toCheck.Add(deliveredQuantityEditText);
            toCheck.Add(unitPriceEditText);
            toCheck.Add(discountEditText);
            // The discount percent view is looked up only for error checking; it is neither stored
            // nor enabled here.
            toCheck.Add(FindViewById<MultiLineTextView>(Resource.Id.discountPercentEditText));
        }

        /// <summary>
        /// Name, code and unit follow CanEditNameCodeUnit. Quantity follows CanEditQuantity. Price,
        /// discount and both VAT spinners follow CanEditSignificantProperties. Activity, centre and
        /// note follow CanEditProperties.
        /// </summary>
        protected override void EnableUISpecific(bool isEnabled)
        {
            nameEditText.Enabled = ViewModel.CanEditNameCodeUnit;
            codeMultiLineTextView.Enabled = ViewModel.CanEditNameCodeUnit;
            unitEditText.Enabled = ViewModel.CanEditNameCodeUnit;
            quantityEditText.Enabled = ViewModel.CanEditQuantity;
            deliveredQuantityEditText.Enabled = false;
            discountEditText.Enabled = ViewModel.CanEditSignificantProperties;
            unitPriceEditText.Enabled = ViewModel.CanEditSignificantProperties;
            rateVatSpinner.Enabled = ViewModel.CanEditSignificantProperties;
            vatTypeSpinner.Enabled = ViewModel.CanEditSignificantProperties;
            activitySpinner.Enabled = ViewModel.CanEditProperties;
            centreSpinner.Enabled = ViewModel.CanEditProperties;
            noteMultiLineTextView.Enabled = ViewModel.CanEditProperties;

            // Quantity gets focus when it is enabled and the item is not a concept; otherwise the
            // name gets focus if enabled. For example, a concept item with both fields enabled
            // focuses the name.
            if (quantityEditText.Enabled && !ViewModel.IsConcept)
                quantityEditText.RequestFocus();
            else if (nameEditText.Enabled)
                nameEditText.RequestFocus();
        }

        protected override void NotifyError()
        {
            // A null or empty error collection leaves focus unchanged.
            if (ViewModel.Errors == null || ViewModel.Errors.Count == 0)
                return;

            // If both quantity and unit price carry errors, quantity is chosen because it comes
            // earlier in the list.
            var firstViewWithError = toCheck.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Error));
            // Focus is requested 200 ms later through the view's own message queue rather than at
            // once.
            firstViewWithError?.PostDelayed(() => { firstViewWithError.RequestFocus(); }, 200);
        }

        /// <summary>
        /// Reverting resets the view model's old data and then closes the screen instead of
        /// refilling the fields.
        /// </summary>
        protected override void ReloadOldDataByViewModel()
        {
            ViewModel.ResetOldData();
            ViewModel.CloseSelf();
        }
    }
}
