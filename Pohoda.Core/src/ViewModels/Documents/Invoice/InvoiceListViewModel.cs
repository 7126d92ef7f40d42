/*
 * Lists invoices by reusing a generic document-with-liquidation list base, adding invoice texts, a
 * per-row action menu and a custom delete step. Deleting first reads the invoice with its items,
 * then lets the base class delete it. It then hands both the row and that earlier copy to the
 * invoice view-model service to resync related entities.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
    [RootViewModel]
    public class InvoiceListViewModel : DocumentWithLiquidationListViewModelBase<DataModels.Documents.Invoice,
                                                                                             InvoiceItem,
                                                                                             InvoiceViewModel,
                                                                                             InvoiceNumericalSerie,
                                                                                             InvoiceFactory,
                                                                                             InvoiceItemViewModel,
                                                                                             InvoiceLiquidation,
                                                                                             InvoiceAgendaFilterModel>
    {
        public override string Title => SharedStrings.InvoiceFVList;

        protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedInvoice;

        protected override string GetDeleteText(DataModels.Documents.Invoice item)
        {
            return string.Format(SharedStrings.InvoiceTextDelete, item.DocumentNumber);
        }

        /// <summary>
        /// Builds the row menu on top of the base actions. Print receipt, share, a preview or email
        /// entry, copy, sync details and, through AddDeleteAction, delete are appended, while the
        /// navigation and payment entries are pushed to the front.
        /// </summary>
        protected async override Task<IGridItemActionListHolder<DataModels.Documents.Invoice>> GetActions(DataModels.Documents.Invoice item)
        {
            var itemActionListHolder = await base.GetActions(item);

            itemActionListHolder.Actions.AddRange(Enumerables.Create(new[] { SharedStrings.ListItemActionPrintReceipt, SharedStrings.ListItemActionShare }));

            GetPreviewOrEmailAction(itemActionListHolder.Actions);

            itemActionListHolder.Actions.Add(SharedStrings.ListItemActionCopy);

            // Pay goes in at index 0 before the relation checks below. So for an unpaid invoice
            // linked to both an issue slip and a received order, the menu starts
            // ShowReceivedOrder, ShowIssueSlip, Pay, followed by the base actions.
            if (!item.Zaplacena)
            {
                itemActionListHolder.Actions.Insert(0, SharedStrings.ListItemActionPay);
            }

            itemActionListHolder.Actions.Add(SharedStrings.ListItemActionSyncDetails);

            await AddDeleteAction(item, itemActionListHolder.Actions);

            if (item.HasRelationToIssueSlip)
            {
                itemActionListHolder.Actions.Insert(0, SharedStrings.ShowIssueSlip);
            }

            if (item.HasRelationToReceivedOrder)
            {
                itemActionListHolder.Actions.Insert(0, SharedStrings.ShowReceivedOrder);
            }

            return itemActionListHolder;
        }

        protected async override Task DeleteEntityAsync(DataModels.Documents.Invoice item, CancellationToken token)
        {
            // The invoice and its children are fetched before the base delete, so the resync step
            // receives the invoice's items as they stood before deletion.
            var originalInvoiceWithItems = await ((IEntityService<DataModels.Documents.Invoice>)DocumentService).GetEntityWithChildrenAsync(item.Guid, token);
            await base.DeleteEntityAsync(item, token);
            // Runs only after the base delete has completed, and the service is resolved from the
            // IoC container on every delete.
            await Mvx.IoCProvider.Resolve<InvoiceViewModelService>().SynchronizeRelatedEntitiesFromApiAsync(item, originalInvoiceWithItems);
        }
    }
}
