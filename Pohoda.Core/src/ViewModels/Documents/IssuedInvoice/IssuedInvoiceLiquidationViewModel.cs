/*
 * Reloads an issued-invoice liquidation when a changed-item message for the same liquidation
 * arrives, first closing the top detail view when the message's invoice guid equals Guid.Empty.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.CurrentTopViewModelResolver;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceLiquidationViewModel : DocumentLiquidationViewModelBase<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation>
    {
        protected override async void OnItemChangedMessage(ItemChangedMessage<IssuedInvoiceLiquidation> message)
        {
            // Ignores empty messages and messages that arrive before this view model has loaded
            // its data.
            if (message?.Item == null || Data == null)
            {
                return;
            }

            // Only changes to this liquidation are handled.
            if (message.Item.Guid != Data.Guid)
            {
                return;
            }

            if (message.Item.InvoiceGuid == Guid.Empty)
            {
                ((IViewModel)Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopDetailViewModel)?.CloseSelf();
            }

            // The reload runs even after the top detail view was asked to close.
            await LoadDataAsync();
        }
    }
}
