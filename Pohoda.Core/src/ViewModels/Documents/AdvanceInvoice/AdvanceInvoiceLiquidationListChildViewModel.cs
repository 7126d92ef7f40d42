/*
 * Liquidation list for an advance invoice. Deleting a liquidation needs a connection, runs under a
 * busy indicator and goes through LiquidationHelper. On success it may warn about an existing
 * demand for payment, removes the row and reloads the parent document with its items. If the
 * advance invoice no longer exists, it publishes a delete message and closes the parent. Loaded
 * liquidations are marked as deducted when the document relates to an invoice, and each
 * liquidation's own extension method decides whether it can be edited.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Connectivity;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Liquidations;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using static Pohoda.Core.Helpers.LiquidationHelper;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<DataModels.Documents.AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory,
        AdvanceInvoiceItemViewModel, AdvanceInvoiceLiquidationViewModel>
    {
        /// <summary>
        /// Being async void, callers do not wait for the reload; a cancelled reload is swallowed
        /// here, and base.AfterItemChanged then does not run.
        /// </summary>
        protected async override void AfterItemChanged(CancellationToken token)
        {
            try
            {
                if (Parent?.Data == null) return;
                // The parent document is replaced with a freshly loaded copy, so base handling
                // sees totals after the change.
                Parent.Data = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(Parent.Data.Guid, token);
                base.AfterItemChanged(token);
            }
            catch (OperationCanceledException) { }
        }

        public override async Task DeleteItem(AdvanceInvoiceLiquidation item, CancellationToken token)
        {
            // The connection is checked before the loading text or busy state is set, so nothing
            // needs undoing on this exit.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncMessageNotConnected);
                return;
            }

            Parent.LoadingText = SharedStrings.DocumentLiquidationDeleting;

            try
            {
                // Starting inside the try lets the finally block end the busy action on every
                // path, cancellation included.
                BusyActionActivatorService.StartBusyAction();

                AdvanceInvoiceLiquidationResult result = await LiquidationHelper.DeleteAdvanceInvoiceLiquidation(item, token);

                if (result.Success)
                {
                    await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationViewModelService>().ShowLiquidationModificationInfoAlertWhenDemandForPaymentExists(item, true);

                    // The row is removed locally, the empty flag is recomputed from the count, and
                    // the reload is started without awaiting.
                    Items.Remove(item);
                    IsListEmpty = Items.Count == 0;
                    AfterItemChanged(token);
                }
                else if (result.ErrorCode == ErrorCode.AdvanceInvoiceDeleted || result.ErrorCode == ErrorCode.AdvanceInvoiceNotFound)
                {
                    // A delete message is published only when someone subscribes, so other views
                    // can drop the advance invoice.
                    if (Messenger.HasSubscriptionsFor<ItemChangedMessage<DataModels.Documents.AdvanceInvoice>>())
                    {
                        var message = new ItemChangedMessage<DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.DELETE, Parent.Data);
                        Messenger.Publish(message);
                    }

                    await UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.DialogZFNotExist);
                    // The parent closes only after the alert has been awaited.
                    Parent.CloseSelf();
                }
                else
                {
                    await UserInteractionService.ShowAlertAsync(result.Message);
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled delete ends without a message, and finally still ends the busy
                // action.
                return;
            }
            finally
            {
                BusyActionActivatorService.FinishBusyAction();
            }
        }

        /// <summary>
        /// Mutates the given list and returns that same list.
        /// </summary>
        protected override List<AdvanceInvoiceLiquidation> LoadAdditionalItemsInfo(List<AdvanceInvoiceLiquidation> items)
        {
            base.LoadAdditionalItemsInfo(items);
            // When the document relates to an invoice every liquidation is flagged; otherwise the
            // flags stay as the base set them.
            if (Parent.Data.HasRelationToInvoice)
                foreach (AdvanceInvoiceLiquidation item in items)
                    item.IsAdvanceInvoiceDeducted = true;
            return items;
        }

        protected override bool IsLiquidationEditable(AdvanceInvoiceLiquidation advanceInvoiceLiquidation) => advanceInvoiceLiquidation.IsLiquidationEditable();
    }
}
