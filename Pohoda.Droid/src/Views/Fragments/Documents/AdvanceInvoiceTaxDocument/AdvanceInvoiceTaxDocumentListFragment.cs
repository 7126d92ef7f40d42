/*
 * Presents the advance-invoice tax document agenda as a top-level list in the root view model's
 * content_frame, built on the plain document list fragment base. Its three overrides turn
 * filtering on, pick the shared document list layout and supply the shared document list menu.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;

namespace Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument
{
    [MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
	[Register("pohoda.droid.views.fragments.documents.advanceinvoicetaxdocument.AdvanceInvoiceTaxDocumentListFragment")]
    public class AdvanceInvoiceTaxDocumentListFragment : DocumentListFragment<Core.DataModels.Documents.AdvanceInvoiceTaxDocument, Core.DataModels.DocumentItems.AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentListViewModel, AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
        /// <summary>
        /// With this set to true, the base treats the list as filterable through
        /// AdvanceInvoiceTaxDocumentAgendaFilterModel.
        /// </summary>
        protected override bool IsFilterable => true;

        protected override int FragmentId => Resource.Layout.fragment_document_list;

        /// <summary>
        /// The base calls this to learn which menu resource to inflate for the list.
        /// </summary>
        protected override int GetMenuResource() => Resource.Menu.docs_menu_list;
    }
}
