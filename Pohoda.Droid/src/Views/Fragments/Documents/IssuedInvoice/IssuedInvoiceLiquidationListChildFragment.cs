/*
 * Supplies issued-invoice document, item and liquidation types to the generic
 * document-liquidations fragment; the class body is empty.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Views.Fragments.Documents;
using IssuedInvoiceDocumentItemViewModel=Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceItemViewModel;
using IssuedInvoiceDocumentNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.IssuedInvoiceNumericalSerie;
using IssuedInvoiceDocumentFactory = Pohoda.Core.DataFactory.IssuedInvoiceFactory;
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// Nine arguments bind by position: list view model, document, item, liquidation, parent view
  /// model, series, factory, item view model (through its alias), liquidation view model. The
  /// Register string fixes the Java class name Android sees, independent of the C# name.
  /// </summary>
  [Register("pohoda.droid.views.fragments.documents.issuedinvoice.IssuedInvoiceLiquidationListChildFragment")]
  public class
    IssuedInvoiceLiquidationListChildFragment: DocumentLiquidationsFragment<IssuedInvoiceLiquidationListChildViewModel, Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceDocumentItemViewModel,IssuedInvoiceLiquidationViewModel>
  {

  }
}
