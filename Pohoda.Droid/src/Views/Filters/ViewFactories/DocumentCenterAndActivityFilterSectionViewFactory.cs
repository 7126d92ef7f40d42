/*
 * Extends the shared center-and-activity filter section with a contract row. It calls the base
 * setup first so the inherited views and bindings are created. It then sets the row's caption from
 * shared strings and binds a second text view to the filter's contract value.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class DocumentCenterAndActivityFilterSectionViewFactory : CenterAndActivityFilterSectionViewFactoryBase<DocumentCenterAndActivityFilterSectionViewModel, DocumentCenterAndActivityFilterSectionModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_section_document_center_and_activity;
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, DocumentCenterAndActivityFilterSectionViewModel> set)
        {
            // The base call adds the inherited center and activity views and bindings to the same
            // set before the contract row is added.
            base.AddSpecificViews(context, view, commonBindingContextOwner, set);

            TextView contractView = view.FindViewById<TextView>(Resource.Id.filter_section_document_contract_text);
            TextView contractViewHint = view.FindViewById<TextView>(Resource.Id.filter_section_document_hint_text);
            contractView.Text = SharedStrings.DocContractNumber;

            // Despite its name, the hint view shows the filter's current contract value, while
            // contractView keeps the fixed caption.
            set.Bind(contractViewHint).For(v => v.Text).To(vm => vm.Filter.Contract);
        }
    }
}
