/*
 * Main view model for a received order. It sets edit and visibility rules, builds five child
 * sections, and adds a command to pull issued-offer items into the order. Connectivity gates
 * editing: entering edit mode checks the connection and forces online saving, and deleting an item
 * forces it again with its own message. Validation asks the user to confirm when a reserved
 * order's status changes to Finished or PermanentOrder. BeforeSave lets the transfer service
 * handle links to offers before the save continues.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Plugin.Connectivity;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderViewModel : DocumentViewModelBase<
        ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel, 
        ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel
    >
    {
        /// <summary>
        /// The currency locks once the order relates to an invoice. _data_PropertyChanged re-raises
        /// this when that relation changes.
        /// </summary>
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && !Data.HasRelationToInvoice;
        public override bool IsExchangeRateEditable => IsInEditMode;
        public override bool IsReceivedOrderFieldVisible => true;
        /// <summary>
        /// Only the Finished status counts as finished, and null data gives false.
        /// </summary>
        public override bool IsDocumentFinished => Data?.OrderStatus.In(OrderStatusEnum.Finished) ?? false;
        public override string Title => SharedStrings.ReceivedOrderTitle;

        public override bool CanEditDocumentItemSignificantData => base.CanEditDocumentItemSignificantData && Data.OrderStatus.NotIn(OrderStatusEnum.Finished);

        public MvxAsyncCommand AddIssuedOfferCommand => new MvxAsyncCommand(AddIssuedOffer);

        protected override async Task<bool> ValidateEntity(List<ValidationResult> results)
        {
            if (!await base.ValidateEntity(results))
            {
                return false;
            }

            // Confirmation is needed only for a changed, non-concept, reserved order whose status
            // is Finished or PermanentOrder. Every other case passes once base validation
            // succeeds.
            if (!WasChanged || IsConcept || Data == null || !Data.IsReserved ||
                Data.OrderStatus.NotIn(OrderStatusEnum.Finished, OrderStatusEnum.PermanentOrder))
            {
                return true;
            }
            // The stored entity is loaded by Guid to compare statuses. If the status did not
            // change in this edit, no question is asked.
            var originalEntity = Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetEntity(Data.Guid);
            if (originalEntity.OrderStatus == Data.OrderStatus)
            {
                return true;
            }

            // Fills in the status name for the message. Exactly one branch matches, because the
            // earlier check admits only these two statuses.
            var bookingType = "";
            if (Data.OrderStatus == OrderStatusEnum.PermanentOrder)
            {
                bookingType = SharedStrings.OrderStatusPermanentOrder;
            }

            if (Data.OrderStatus == OrderStatusEnum.Finished)
            {
                bookingType = SharedStrings.OrderStatusFinished;
            }

            // Answering yes accepts the status change, and answering no makes validation return
            // false.
            if (await UserInteractionService.ShowYesNoDialogAsync(
                SharedStrings.OrderIsReserved,
                string.Format(SharedStrings.DoYouWishToCancelBookingAndChangeOrderStatus, bookingType)))
            {
                return true;
            }

            return false;
        }
        protected override async Task ToggleEditMode()
        {
            // Leaving edit mode needs no connection; only entering it is checked.
            if (IsInEditMode)
            {
                await base.ToggleEditMode();
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.InternetConnectionRequiredToEditDocument);
                return;
            }

            // Online saving is forced before the base switches into edit mode, so later saves
            // require a connection.
            ForceOnlineSaving(SharedStrings.InternetConnectionRequiredToSaveDocument);
            await base.ToggleEditMode();
        }

        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new ReceivedOrderHeaderChildViewModel();
            DetailViewModel = new ReceivedOrderDetailChildViewModel();
            NoteViewModel = new ReceivedOrderNoteChildViewModel();
            ItemsViewModel = new ReceivedOrderItemListChildViewModel();
            VatViewModel = new ReceivedOrderVatChildViewModel();
        }

        protected override void _data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);
            // Setting a partner Guid or a non-blank name clears the header's business-partner
            // error and removes the Guid entry from Errors. The cast relies on the header created
            // in LoadChildrenViewModels.
            if (e.PropertyName == nameof(Data.BusinessPartnerGuid) || e.PropertyName == nameof(Data.CompanyNameOrName))
            {
                if (Data.BusinessPartnerGuid.HasValue || !string.IsNullOrWhiteSpace(Data.CompanyNameOrName))
                {
                    ((ReceivedOrderHeaderChildViewModel)HeaderViewModel).IsBusinessPartnerError = false;
                    Errors.Remove(nameof(Data.BusinessPartnerGuid));
                    RaisePropertyChanged(nameof(Errors));
                }
            }
            else if (e.PropertyName.Equals(nameof(ReceivedOrder.HasRelationToInvoice)))
            {
                RaisePropertyChanged(nameof(IsForeignCurrencyEditable));
            }
        }

        public override async Task OnDocumentItemDeleted(ReceivedOrderItem item)
        {
            await base.OnDocumentItemDeleted(item);
            // Runs after the base has handled the deletion, so a changed item set can only be
            // saved online.
            ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        private async Task AddIssuedOffer()
        {
            if (Data == null)
            {
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
                return;
            }
            // Passes the order and the distinct offer-item Guids already linked to its items
            // through a static cache to the picker.
            NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<ReceivedOrder, ReceivedOrderItem>
            {
                TargetDocument = Data,
                LinkedDocumentItemIds = Data.Items.Where(x => x.IssuedOfferItemGuid.HasValue).Select(x => x.IssuedOfferItemGuid.Value).Distinct()
            };
            // The picker receives the order's partner and currency Guids.
            NavigateTo<IssuedOfferIntoReceivedOrderPickerViewModel>(new NavigationParentItemDetail
            {
                BusinessPartnerGuid = Data.BusinessPartnerGuid,
                CurrencyGuid = Data.CurrencyGuid,
            });
        }

        protected override async Task<CommonOperationResult> BeforeSave()
        {
            // Relations to the target document are handled before each save, and the method then
            // returns Ok unconditionally.
            await Mvx.IoCProvider.Resolve<IssuedOfferIntoReceivedOrderTransferViewModelService>()
                .HandleRelationToTargetDocument(Data);
            return CommonOperationResult.Ok();
        }
    }
}
