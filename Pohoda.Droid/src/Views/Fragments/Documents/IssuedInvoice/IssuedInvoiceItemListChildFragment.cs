/*
 * Issued-invoice item-list child fragment built on the generic document item list, whose only
 * addition is disposing its view model when the fragment is destroyed.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.Documents;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceItemListChildFragment")]
  public class IssuedInvoiceItemListChildFragment:DocumentItemListFragment<IssuedInvoiceItemListChildViewModel, Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel>
  {
    public override void OnDestroy()
    {
      
      // Base teardown runs first, while the view model is still undisposed. The null-conditional
      // call then skips disposal when no view model was attached.
      base.OnDestroy();
      ViewModel?.Dispose();
    }
  }
}
