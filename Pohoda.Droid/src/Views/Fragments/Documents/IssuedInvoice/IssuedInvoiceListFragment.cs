/*
 * Closes the generic document-with-liquidation list fragment over the base invoice, item and
 * liquidation types plus the issued-invoice agenda filter model, rather than over the concrete
 * IssuedInvoice.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Fragments.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// MvvmCross places this fragment into the content_frame container of the activity hosting
  /// RootViewModel.
  /// </summary>
  [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel),
    FragmentContentId = Resource.Id.content_frame)]
  [Android.Runtime.Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceListFragment")]
  public class IssuedInvoiceListFragment : DocumentWithLiquidationListFragment<IssuedInvoiceBase<IssuedInvoiceItemBase>, IssuedInvoiceItemBase, IssuedInvoiceListViewModel, IssuedInvoiceLiquidationBase, IssuedInvoiceAgendaFilterModel>
  {
    /// <summary>
    /// Android re-creates fragments through a public parameterless constructor.
    /// </summary>
    public IssuedInvoiceListFragment()
    {
    }
  }  
}
