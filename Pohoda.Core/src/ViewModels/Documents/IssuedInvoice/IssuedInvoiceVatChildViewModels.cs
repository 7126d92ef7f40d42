/*
 * Decides when the VAT section of an issued invoice shows a third VAT rate. The concrete class
 * asks IVatRateItemService whether that rate is valid on the parent's DocumentVatRateValidityDate.
 * The generic base forwards parent data changes to the shared handler and also raises
 * IsThirdVatRateVisible when the parent's DateTax changes, so bound views read the flag again.
 */
using Velsara.Common.Extensions;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.GeneralLists;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceVatChildViewModel : IssuedInvoiceVatChildViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceFactory, IssuedInvoiceItemViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceLiquidation>
    {
        /// <summary>
        /// Not cached: each read resolves the service and checks validity again, so the result
        /// follows the parent's current validity date.
        /// </summary>
        public override bool IsThirdVatRateVisible => Mvx.IoCProvider.Resolve<IVatRateItemService>().IsThirdVatRateValid(Parent.DocumentVatRateValidityDate);
    }

    public class IssuedInvoiceVatChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TDocumentFactory, TDocumentItemViewModel, TNumericalSeries, TLiquidation> : DocumentVatChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        public override void HandleDataChange(ParentDataChanged message)
        {
            base.HandleDataChange(message);
            // The In extension is given a single name, so only a change of DateTax raises the
            // notification, and all other properties are handled by the base alone.
            if (message.Property.In(nameof(IssuedInvoiceBase<TDocumentItem>.DateTax)))
            {
                RaisePropertyChanged(nameof(IsThirdVatRateVisible));
            }
        }
    }
}
