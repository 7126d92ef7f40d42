/*
 * Screen listing document templates, presented as a fragment in the content frame of the activity
 * that hosts the root view model. The syncable-record list base supplies the list behaviour. This
 * class only names the layout and builds the sticky section-header decoration.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.DocumentTemplates.Fragments
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel), FragmentContentId = Resource.Id.content_frame)]
    [global::Android.Runtime.Register("pohoda.droid.views.documenttemplates.fragments.DocumentTemplateListFragment")]
    public class DocumentTemplateListFragment : SyncableRecordListFragment<DocumentTemplate, DocumentTemplateListViewModel, NavigationParentItemDetail>
    {
        #region OverridenMethods

        protected override int FragmentId => Resource.Layout.fragment_document_template_list;

        protected override StickyHeaderDecoration GetStickyHeaderDecoration(MvxRecyclerViewWithMenu recyclerView)
        {
            // The headers come from the view model's section info provider; if the adapter is not
            // the menu-capable type, the cast yields null and that null is what the decoration
            // receives.
            return new StickyHeaderDecoration(recyclerView.Adapter as MvxRecyclerViewAdapterWithMenu, ViewModel.ListSectionInfoProvider, false);
        }
        #endregion

    }
}
