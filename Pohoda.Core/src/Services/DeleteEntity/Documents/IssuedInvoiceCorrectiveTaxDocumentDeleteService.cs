/*
 * Delete services for issued invoices and their corrective tax documents, all built on
 * DocumentWithLiquidationDeleteService with the invoice title and the liquidated-invoice message.
 * Corrective tax documents, credit notes and debit notes first pass an item-template warning that
 * can cancel the delete. A plain issued invoice is refused with an alert while a corrective tax
 * document refers to it. Otherwise, if any item links to a received order, issue slip or advance
 * invoice and the invoice is not liquidated, the delete goes through
 * IssuedInvoiceViewModelService; every other case falls back to the base deletion.
 */
using Pohoda.Core.DataModels.Liquidations;
using MvvmCross;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using static Pohoda.Core.Helpers.DocumentHelper;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.ViewModelServices;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentDeleteService : IssuedInvoiceCorrectiveTaxDocumentDeleteServiceBase<IssuedInvoiceCorrectiveTaxDocument>
    {
    }

    public class IssuedInvoiceCorrectiveTaxDocumentDeleteServiceBase<TDocument> : IssuedInvoiceDeleteServiceBase<TDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
        where TDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
    {
        protected override async Task DeleteEntity()
        {
            // A false result from the warning aborts the delete with nothing changed; true
            // continues to the base flow.
            if (!await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(Entity, DocumentActionEnum.Delete))
            {
                return;
            }
            await base.DeleteEntity();
        }
    }

    public class IssuedInvoiceCreditNoteDeleteService : IssuedInvoiceCorrectiveTaxDocumentDeleteServiceBase<IssuedInvoiceCreditNote>
    {
    }

    public class IssuedInvoiceDebitNoteDeleteService : IssuedInvoiceCorrectiveTaxDocumentDeleteServiceBase<IssuedInvoiceDebitNote>
    {
    }

    public class IssuedInvoiceDeleteService : IssuedInvoiceDeleteServiceBase<IssuedInvoice, IssuedInvoiceItem>
    {
        protected override async Task DeleteEntity()
        {
            // Checked before any other step, so this override stops before deleting such an
            // invoice whether or not it has other links.
            if (await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(Entity.Guid))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                    .ShowAlertAsync(SharedStrings.IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentDeleteText);
                return;
            }
            bool hasLinkToOtherDocuments =
                Entity.Items.Where(x => x.HasReceivedOrder).Any() ||
                Entity.Items.Where(x => x.HasIssueSlip).Any() ||
                Entity.Items.Where(x => x.HasAdvanceInvoice).Any();
            // Liquidation is queried only when a link exists. Example: linked and liquidated goes
            // to base.DeleteEntity; linked and not liquidated goes to the view-model service;
            // unlinked goes to base without the query.
            if (hasLinkToOtherDocuments)
            {
                hasLinkToOtherDocuments = !await IsDocumentLiquidated();
            }

            if (hasLinkToOtherDocuments)
            {
                CloseDetailViewModelIfAvailable();
                await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().DeleteInvoiceWithRelationToDocumentsAsync(Entity);
            }
            else
            {
                await base.DeleteEntity();
            }
        }
    }

    public class IssuedInvoiceDeleteServiceBase<TDocument, TDocumentItem> : DocumentWithLiquidationDeleteService<TDocument, IssuedInvoiceLiquidation, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
        /// <summary>
        /// Strings read by the shared base flow for every issued-invoice type deriving from this
        /// class.
        /// </summary>
        protected override string DeletedEntityTitle => SharedStrings.InvoiceTextDelete;
        protected override string CannotDeleteLiquidatedDocumentMessage => SharedStrings.CannotDeleteLiquidatedInvoice;
    }
}
