/*
 * Fits the generic document list fragment to cash transactions, their items, the list view model
 * and the agenda filter model, and places it in the root activity's content frame with its own
 * layout and filtering turned on.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.Documents.CashTransaction
{
    /// <summary>
    /// Shown inside the content_frame of the activity that hosts RootViewModel.
    /// </summary>
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(RootViewModel),
        FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.documents.cashtransaction.CashTransactionListFragment")]
    public class CashTransactionListFragment : DocumentListFragment<Core.DataModels.Documents.CashTransaction<CashTransactionItem>,
        CashTransactionItem,
        CashTransactionListViewModel,
        CashTransactionAgendaFilterModel>
    {
        /// <summary>
        /// Gives the base list fragment the cash transaction list layout.
        /// </summary>
        protected override int FragmentId => Resource.Layout.cash_transaction_list_fragment;

        /// <summary>
        /// This list always shows the filter.
        /// </summary>
        protected override bool IsFilterable
        {
            // The getter returns a constant, so this list's filter setting never changes at run
            // time.
            get { return true; }
        }
    }
}
