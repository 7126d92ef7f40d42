/*
 * Base for document list screens that reuses the filterable list machinery and chooses only the
 * document list layout and the sticky section headers. The header decoration is built from the
 * list's adapter and the view model's ListSectionInfoProvider.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Util;
using Pohoda.Droid.Widgets;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Droid.Helpers;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public abstract class DocumentListFragment<TDocument, TDocumentItem, TDocumentListViewModel,
        TDocumentAgendaFilterModel> : FilterableListFragment<TDocument, TDocumentListViewModel,
        TDocumentAgendaFilterModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentListViewModel : DocumentListViewModelBase<TDocument, TDocumentItem,
        TDocumentAgendaFilterModel>
        where TDocumentAgendaFilterModel : DocumentAgendaFilterModel
    {
        protected override int FragmentId => Resource.Layout.document_list_fragment;

        protected override StickyHeaderDecoration GetStickyHeaderDecoration(MvxRecyclerViewWithMenu recyclerView)
        {
            // The adapter cast yields null when the list's adapter is not a
            // MvxRecyclerViewAdapterWithMenu, and that null is passed on as it is.
            return new StickyHeaderDecoration(recyclerView.Adapter as MvxRecyclerViewAdapterWithMenu,
                ViewModel.ListSectionInfoProvider, false);
        }
    }
}
