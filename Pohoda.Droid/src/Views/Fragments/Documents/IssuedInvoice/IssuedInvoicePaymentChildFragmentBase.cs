/*
 * Shared payment fragment base for the issued-invoice family. It forwards seven of its nine type
 * parameters to the document-with-liquidation payment base, and its constraints tie all nine into
 * one consistent set. It declares no members, so all behaviour comes from that base.
 */
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Plugin.CurrentActivity;

namespace Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice
{
  /// <summary>
  /// TLiquidation and TLiquidationViewModel reach no base type directly; they exist so that the
  /// parent and payment view model constraints share one liquidation pair. TDocumentViewModel also
  /// names itself as a type argument. The new() constraints require public parameterless
  /// constructors on the document, item, series, factory and liquidation types.
  /// </summary>
  public abstract class
    IssuedInvoicePaymentChildFragmentBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries,
      TDocumentFactory, TDocumentItemViewModel, TDocumentPaymentViewModel,TLiquidation, TLiquidationViewModel>:
    DocumentWithLiquidationPaymentChildFragmentBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries,
      TDocumentFactory, TDocumentItemViewModel, TDocumentPaymentViewModel>
    where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
    where TDocumentItem : IssuedInvoiceItemBase, new()
    where TDocumentViewModel :
    IssuedInvoiceViewModelBase<TDocument, TDocumentItem, TLiquidationViewModel, TDocumentViewModel, TNumericalSeries,
      TDocumentFactory, TDocumentItemViewModel, TLiquidation>
    where TNumericalSeries : NumericalSeriesBase, new()
    where TDocumentFactory : IssuedInvoiceFactoryBase<TDocument, TDocumentItem>, new()
    where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    where TDocumentPaymentViewModel : IssuedInvoicePaymentChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation,TLiquidationViewModel>
    where TLiquidation:IssuedInvoiceLiquidationBase,new()
    where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument,TDocumentItem,TLiquidation>
  {
}
}
