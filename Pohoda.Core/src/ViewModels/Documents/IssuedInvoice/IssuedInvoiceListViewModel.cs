/*
 * Shows issued invoices, corrective tax documents, credit notes and debit notes in one list typed
 * by their shared base, and picks the matching action menu provider and detail view model from
 * each row's InvoiceType. It keeps the list current by subscribing to the item-changed message of
 * each concrete document kind. Each such message is rewrapped as a message of the shared base type
 * and passed to OnItemChangedMessage. Which kinds are subscribed depends on
 * ApplicationLocale.IsCzech. The tokens are kept in fields, so repeated subscribe calls add
 * nothing and UnsubscribeMessageHandlers can dispose whatever was created.
 */
using InvoiceTypeEnum = Velsara.Common.Constants.Enums.InvoiceTypeEnum;
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    [RootViewModel]
    public class IssuedInvoiceListViewModel : DocumentWithLiquidationListViewModelBase<IssuedInvoiceBase<IssuedInvoiceItemBase>, IssuedInvoiceItemBase, IssuedInvoiceAgendaFilterModel>
    {
        public override string Title => SharedStrings.InvoiceFVList;

        /// <summary>
        /// Each token stays null until its subscription is made, and depending on the locale either
        /// the corrective tax document token or the credit and debit note tokens are never set.
        /// </summary>
        private MvxSubscriptionToken onIssuedInvoiceMessageSubscriptionToken;
        private MvxSubscriptionToken onIssuedInvoiceCorrectiveTaxDocumentMessageSubscriptionToken;
        private MvxSubscriptionToken onIssuedInvoiceCreditNoteMessageSubscriptionToken;
        private MvxSubscriptionToken onIssuedInvoiceDebitNoteMessageSubscriptionToken;

        /// <summary>
        /// Backing fields for the lazy provider properties below; null until the matching property
        /// is first read.
        /// </summary>
        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument> issuedInvoiceCorrectiveTaxDocumentActionMenuProvider;
        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCreditNote> issuedInvoiceCreditNoteActionMenuProvider;
        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceDebitNote> issuedInvoiceDebitNoteActionMenuProvider;
        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoice> issuedInvoiceActionMenuProvider;

        /// <summary>
        /// On first read the provider is resolved from the IoC container and given a
        /// GridEntityActionContext, and the value returned by SetEntityActionContext is cached in
        /// the field, so later reads reuse the same instance.
        /// </summary>
        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument> IssuedInvoiceCorrectiveTaxDocumentActionMenuProvider =>
            issuedInvoiceCorrectiveTaxDocumentActionMenuProvider ??= Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument>>()
                .SetEntityActionContext(new GridEntityActionContext());

        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCreditNote> IssuedInvoiceCreditNoteActionMenuProvider =>
            issuedInvoiceCreditNoteActionMenuProvider ??= Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceCreditNote>>()
                .SetEntityActionContext(new GridEntityActionContext());

        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceDebitNote> IssuedInvoiceDebitNoteActionMenuProvider =>
            issuedInvoiceDebitNoteActionMenuProvider ??= Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<DataModels.Documents.IssuedInvoiceDebitNote>>()
                .SetEntityActionContext(new GridEntityActionContext());

        private IEntityActionMenuProvider<DataModels.Documents.IssuedInvoice> IssuedInvoiceActionMenuProvider =>
            issuedInvoiceActionMenuProvider ??= Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<DataModels.Documents.IssuedInvoice>>()
                .SetEntityActionContext(new GridEntityActionContext());

        /// <summary>
        /// Routes a row to the provider for its concrete kind and asks that provider for the menu
        /// by the row's Guid.
        /// </summary>
        public override async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(IssuedInvoiceBase<IssuedInvoiceItemBase> issuedInvoice)
        {
            switch (issuedInvoice.InvoiceType)
            {
                case InvoiceTypeEnum.IssuedInvoice:
                    return await IssuedInvoiceActionMenuProvider.GetEntityActionMenuHolder(issuedInvoice.Guid);
                case InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                    return await IssuedInvoiceCorrectiveTaxDocumentActionMenuProvider.GetEntityActionMenuHolder(issuedInvoice.Guid);
                case InvoiceTypeEnum.IssuedInvoiceCreditNote:
                    return await IssuedInvoiceCreditNoteActionMenuProvider.GetEntityActionMenuHolder(issuedInvoice.Guid);
                case InvoiceTypeEnum.IssuedInvoiceDebitNote:
                    return await IssuedInvoiceDebitNoteActionMenuProvider.GetEntityActionMenuHolder(issuedInvoice.Guid);
                default:
                    // Any InvoiceType other than the four handled kinds has no provider, so the
                    // call fails instead of returning a menu.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override async Task NavigateToDetail(IssuedInvoiceBase<IssuedInvoiceItemBase> issuedInvoice, bool editable = true)
        {
            // A null item opens the plain issued invoice detail with Guid.Empty and the requested
            // editable flag; no other kind is reachable without an item.
            if (issuedInvoice == null)
            {
                await NavigateToIssuedInvoice(Guid.Empty, editable);

                return;
            }

            // Same dispatch as the action menu: the InvoiceType picks the detail view model, and
            // an unhandled type throws ArgumentOutOfRangeException.
            switch (issuedInvoice.InvoiceType)
            {
                case InvoiceTypeEnum.IssuedInvoice:
                    await NavigateToIssuedInvoice(issuedInvoice.Guid, editable);
                    break;
                case InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument:
                    await NavigateToIssuedInvoiceCorrectiveTaxDocument(issuedInvoice.Guid, editable);
                    break;
                case InvoiceTypeEnum.IssuedInvoiceCreditNote:
                    await NavigateToIssuedInvoiceCreditNote(issuedInvoice.Guid, editable);
                    break;
                case InvoiceTypeEnum.IssuedInvoiceDebitNote:
                    await NavigateToIssuedInvoiceDebitNote(issuedInvoice.Guid, editable);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// This helper and the three like it differ only in the target view model type, and each
        /// passes the Guid and editable flag in a NavigationParentItemDetail.
        /// </summary>
        private async Task NavigateToIssuedInvoiceCorrectiveTaxDocument(Guid issuedInvoiceGuid, bool editable = true)
        {
            await NavigateToAsync(typeof(IssuedInvoiceCorrectiveTaxDocumentViewModel), new NavigationParentItemDetail
            {
                Guid = issuedInvoiceGuid,
                Editable = editable,
            });
        }

        private async Task NavigateToIssuedInvoiceCreditNote(Guid issuedInvoiceGuid, bool editable = true)
        {
            await NavigateToAsync(typeof(IssuedInvoiceCreditNoteViewModel), new NavigationParentItemDetail
            {
                Guid = issuedInvoiceGuid,
                Editable = editable,
            });
        }

        private async Task NavigateToIssuedInvoiceDebitNote(Guid issuedInvoiceGuid, bool editable = true)
        {
            await NavigateToAsync(typeof(IssuedInvoiceDebitNoteViewModel), new NavigationParentItemDetail
            {
                Guid = issuedInvoiceGuid,
                Editable = editable,
            });
        }

        private async Task NavigateToIssuedInvoice(Guid issuedInvoiceGuid, bool editable = true)
        {
            await NavigateToAsync(typeof(IssuedInvoiceViewModel), new NavigationParentItemDetail
            {
                Guid = issuedInvoiceGuid,
                Editable = editable
            });
        }

        protected override void SubscribeItemChangedMessage()
        {
            // The base subscriptions are set up first, and the ones below are added on top.
            base.SubscribeItemChangedMessage();
            // The null check makes repeated calls idempotent, so returning to the view does not
            // register a second handler for the same message type.
            if (onIssuedInvoiceMessageSubscriptionToken == null)
                onIssuedInvoiceMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.IssuedInvoice>>(
                    message => { OnItemChangedMessage(new ItemChangedMessage<IssuedInvoiceBase<IssuedInvoiceItemBase>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid))); });

            // Czech locale: only corrective tax document changes are listened to, and credit and
            // debit note changes are not.
            if (ApplicationLocale.IsCzech)
            {
                if (onIssuedInvoiceCorrectiveTaxDocumentMessageSubscriptionToken == null)
                    onIssuedInvoiceCorrectiveTaxDocumentMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument>>(
                            message => { OnItemChangedMessage(new ItemChangedMessage<IssuedInvoiceBase<IssuedInvoiceItemBase>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid))); });
            }
            else
            {
                // Any other locale: credit and debit note changes are listened to, but corrective
                // tax document changes are not.
                if (onIssuedInvoiceCreditNoteMessageSubscriptionToken == null)
                    onIssuedInvoiceCreditNoteMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.IssuedInvoiceCreditNote>>(
                            message => { OnItemChangedMessage(new ItemChangedMessage<IssuedInvoiceBase<IssuedInvoiceItemBase>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid))); });

                if (onIssuedInvoiceDebitNoteMessageSubscriptionToken == null)
                    onIssuedInvoiceDebitNoteMessageSubscriptionToken =
                        Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.IssuedInvoiceDebitNote>>(
                            message => { OnItemChangedMessage(new ItemChangedMessage<IssuedInvoiceBase<IssuedInvoiceItemBase>>(this, message.Action, GetEntityForSubscribeItemChangedMessage(message.Action, message.Item.Guid))); });
            }
        }

        /// <summary>
        /// For a DELETE the entity is taken from the already loaded Items, and the result is null
        /// if it is not in the list. For any other action it is loaded afresh from
        /// IssuedInvoiceCommonService by Guid.
        /// </summary>
        private IssuedInvoiceBase<IssuedInvoiceItemBase> GetEntityForSubscribeItemChangedMessage(ItemActionEnum itemAction, Guid invoiceGuid)
        {
            if (itemAction == ItemActionEnum.DELETE)
                return Items.FirstOrDefault(x => x.Guid == invoiceGuid);

            return Mvx.IoCProvider.Resolve<IssuedInvoiceCommonService>().GetEntity(invoiceGuid);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();
            // The null-conditional calls are needed because, depending on locale and whether
            // subscription happened, any of these tokens can still be null.
            onIssuedInvoiceMessageSubscriptionToken?.Dispose();
            onIssuedInvoiceCreditNoteMessageSubscriptionToken?.Dispose();
            onIssuedInvoiceDebitNoteMessageSubscriptionToken?.Dispose();
            onIssuedInvoiceCorrectiveTaxDocumentMessageSubscriptionToken?.Dispose();
        }
    }
}
