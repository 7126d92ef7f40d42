/*
 * Concrete payment child fragment for issued invoices. It passes the issued-invoice document,
 * item, parent view model, series, factory, item view model, payment view model, liquidation and
 * liquidation view model to the shared payment base, and it adds no members.
 */
using Android.Runtime;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceLiquidation = Pohoda.Core.DataModels.Liquidations.IssuedInvoiceLiquidation;
using IssuedInvoiceDocument = Pohoda.Core.DataModels.Documents.IssuedInvoice;
using IssuedInvoiceDocumentItem = Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem;
using IssuedInvoiceDocumentViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel;
using IssuedInvoiceDocumentItemViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceItemViewModel;
using IssuedInvoiceDocumentNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceNumericalSerie;
using IssuedInvoicePaymentChildViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoicePaymentChildViewModel;
using IssuedInvoiceLiquidationViewModel = Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceLiquidationViewModel;
using IssuedInvoiceDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceFactory;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// The argument order differs from the detail and header fragments: the parent view model is
  /// third and the payment view model seventh. The base's constraints tie both view models to the
  /// same document, item, series, factory, liquidation and liquidation view model, so these
  /// arguments must change together.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoicePaymentChildFragment")]
  public class IssuedInvoicePaymentChildFragment:IssuedInvoicePaymentChildFragmentBase<IssuedInvoiceDocument, IssuedInvoiceDocumentItem, IssuedInvoiceDocumentViewModel, IssuedInvoiceDocumentNumericalSerie, IssuedInvoiceDocumentFactory, IssuedInvoiceDocumentItemViewModel, IssuedInvoicePaymentChildViewModel,IssuedInvoiceLiquidation,IssuedInvoiceLiquidationViewModel>
  {

  }
}
