/*
 * Shows the parent template's items sorted by their Order value and keeps the template's selling
 * price type in step with the shared selling-price picker. Selection, deletion, search and
 * resorting do nothing here, and the action list is always empty. A change of the parent's
 * CreatedDate reinitializes the picker with the template's price type and date. A messenger
 * subscription, held in a token between subscribe and unsubscribe, writes the picker's chosen
 * price code back into Parent.Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Components.SellingPrices;
using Pohoda.Core.DataModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class
        DocumentTemplateItemListChildViewModel : ListChildViewModelBase<DocumentTemplateViewModel, DocumentTemplate, DocumentTemplateItem, NavigationParentItemDetail>
    {
        private MvxSubscriptionToken onSellingPriceChangedMvxSubscriptionToken;
        private ISellingPricePicker sellingPricePicker;

        public ISellingPricePicker SellingPricePicker => sellingPricePicker ??= Mvx.IoCProvider.Resolve<ISellingPricePicker>();

        protected override Task LoadListAsync(CancellationToken token)
        {
            if (Parent?.Data?.Items != null)
            {
                // A new collection sorted by Order replaces Items; when the parent has no items,
                // the previous Items are kept.
                Items = new MvxObservableCollection<DocumentTemplateItem>(Parent.Data.Items.OrderBy(x => x.Order));
            }

            IsListEmpty = Items == null || Items.Count == 0;

            return Task.CompletedTask;
        }

        public override async Task LoadAdditionalData()
        {
            await base.LoadAdditionalData();
            if (Items?.Any() == true)
            {
                foreach (var item in Items)
                {
                    // Items receive the template's currency symbol after the base load, so prices
                    // display in the header's currency.
                    item.CurrencySymbol = Parent.Data.CurrencySymbol;
                }
            }
        }

        public override List<string> GetActionList(DocumentTemplateItem item)
        {
            return new List<string>();
        }

        protected override Task ItemSelectedAction(DocumentTemplateItem item)
        {
            return Task.CompletedTask;
        }

        public override Task DeleteItem(DocumentTemplateItem item, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public override void SearchFilter(string keyword)
        {
        }

        protected override void Resort()
        {
        }

        /// <summary>
        /// True means the item changed: one side is null, only one side has text, or the texts
        /// differ by ordinal, case-sensitive comparison ("A" vs "a" gives true). Two blank texts
        /// count as unchanged.
        /// </summary>
        protected override bool CheckItemOrderChange(DocumentTemplateItem oldItem, DocumentTemplateItem newItem)
        {
            if (oldItem == null || newItem == null)
            {
                return true;
            }
            
            if (string.IsNullOrWhiteSpace(oldItem.Text) && !string.IsNullOrWhiteSpace(newItem.Text))
            {
                return true;
            }
            
            if (!string.IsNullOrWhiteSpace(oldItem.Text) && string.IsNullOrWhiteSpace(newItem.Text))
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(oldItem.Text) && string.IsNullOrWhiteSpace(newItem.Text))
            {
                return false;
            }
            
            return !oldItem.Text.Equals(newItem.Text);
        }

        /// <summary>
        /// An item belongs here only when its template guid matches the parent template's guid.
        /// </summary>
        protected override bool CheckItemOwnership(DocumentTemplateItem item)
            => item.DocumentTemplateGuid == Parent.Data.Guid;

        public override void HandleDataChange(ParentDataChanged message)
        {
            if (message.Property == nameof(Parent.Data.CreatedDate))
            {
                // The picker depends on the document date, so a new CreatedDate reinitializes it.
                InitSellingPrice();
            }
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null-coalescing assignment keeps repeated subscribe calls from registering a
            // second handler.
            onSellingPriceChangedMvxSubscriptionToken ??= Messenger.Subscribe<SellingPriceChangedMessage>(message =>
            {
                UpdateSellingPriceData(message.SelectedSellingPrice);
            });
        }

        protected override void UnsubscribeMessageHandlers()
        {
            base.UnsubscribeMessageHandlers();

            onSellingPriceChangedMvxSubscriptionToken?.Dispose();
            // Clearing the token lets a later SubscribeMessageHandlers subscribe again.
            onSellingPriceChangedMvxSubscriptionToken = null;
        }

        private async void InitSellingPrice()
        {
            await InitSellingPriceAsync();
        }

        public async Task InitSellingPriceAsync()
        {
            // Falls back to the session's basic selling price code when there is no stored type,
            // and to today when there is no data. The picker gets no business partner.
            await SellingPricePicker
                .WithSellingPriceType(Parent.Data?.SellingPriceType ?? App.Session.BasicSellingPrice?.Code)
                .WithBusinessPartnerId(null)
                .WithConcept(Parent.IsConcept)
                .WithDate(Parent.Data?.CreatedDate.DateTime ?? Mvx.IoCProvider.Resolve<IDateTimeService>().Today)
                .WithIsEditable(Parent.CanEditDocumentItemSignificantData)
                .Initialize();
        }

        private void UpdateSellingPriceData(SellingPrice sellingPrice)
        {
            // A different picked code replaces the stored one. A null pick on a null or empty type
            // normalizes it to an empty string, and any other case leaves it unchanged.
            if (sellingPrice != null && Parent.Data.SellingPriceType != sellingPrice.Code)
            {
                Parent.Data.SellingPriceType = sellingPrice.Code;
            }
            else if (string.IsNullOrEmpty(Parent.Data.SellingPriceType))
            {
                Parent.Data.SellingPriceType = string.Empty;
            }
        }
    }
}
