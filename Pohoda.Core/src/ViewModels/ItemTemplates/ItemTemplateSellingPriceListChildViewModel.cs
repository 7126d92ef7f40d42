/*
 * Shows the selling prices attached to the parent item template as a read-only list. Each parent
 * change cancels the previous load and starts a new one. The load matches the template's price
 * links against the selling prices that are currently valid, copies validity dates, VAT flag, code
 * and currency symbol onto each link, drops links with no valid price, and sorts by name.
 * Selection, deletion, search, resorting and data-change messages do nothing.
 */
namespace Pohoda.Core.ViewModels.ItemTemplates
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DataModels;
    using Extensions;
    using Messaging;
    using static Messaging.AppMessages;
    using MvvmCross;
    using MvvmCross.ViewModels;

    public class ItemTemplateSellingPriceListChildViewModel : ListChildViewModelBase<ItemTemplateViewModel, ItemTemplate, ItemTemplateSellingPrice, NavigationParentItemDetail>
    {
        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // Cancels any load still running for the previous parent, so that load can see
            // cancellation before a fresh token source replaces it.
            this.LoadListCancellationToken?.Cancel();
            this.LoadListCancellationToken = new CancellationTokenSource();

            this.LoadList(this.LoadListCancellationToken.Token);
        }

        public override List<string> GetActionList(ItemTemplateSellingPrice item)
        {
            return new List<string>();
        }

        public override void SearchFilter(string keyword) { }

        protected override bool CheckItemOwnership(ItemTemplateSellingPrice item)
        {
            // A price row belongs to this list when it points at the parent template's Guid.
            return item.ItemTemplateGuid == this.Parent.Data.Guid;
        }

        protected override Task ItemSelectedAction(ItemTemplateSellingPrice item)
        {
            return Task.CompletedTask;
        }

        protected override void Resort() { }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            var itemTemplateSellingPrices = await Mvx.IoCProvider.Resolve<EntityService.Services.ItemTemplateSellingPriceService>().GetItemTemplateSellingPricesAsync(this.Parent.Data.Guid, token);

            // Keyed by Guid so each row is looked up once; ToDictionary throws if two valid prices
            // share a Guid.
            var allSellingPrices = (await Mvx.IoCProvider.Resolve<EntityService.Services.SellingPriceService>().GetValidSellingPricesAsync(token)).ToDictionary(x => x.Guid);
            List<ItemTemplateSellingPrice> inactiveSellingPrices = new List<ItemTemplateSellingPrice>();
            foreach (var sellingPrice in itemTemplateSellingPrices)
            {
                var relatedSellingPrice = allSellingPrices.GetValueOrDefault(sellingPrice.SellingPriceGuid);
                // No valid selling price has this Guid, so the row is set aside and removed after
                // the loop.
                if (relatedSellingPrice == null)
                {
                    inactiveSellingPrices.Add(sellingPrice);
                    continue;
                }

                sellingPrice.ValidDateFrom = relatedSellingPrice.ValidFrom;
                sellingPrice.ValidDateTo = relatedSellingPrice.ValidTo;
                sellingPrice.PriceWithDPH = relatedSellingPrice.IsVatIncluded;
                sellingPrice.Name = relatedSellingPrice.Code;

                // With no currency, or one the session doesn't know, SelectedCurrencyCode keeps
                // its earlier value.
                if (relatedSellingPrice.CurrencyGuid != null)
                {
                    var currency = App.Session.Currencies.Find(x => x.Guid == relatedSellingPrice.CurrencyGuid);
                    if (currency != null)
                        sellingPrice.SelectedCurrencyCode = currency.GetSymbolOrCode();
                }
            }

            // Removal waits until after the loop so the list isn't changed while it is being
            // enumerated.
            inactiveSellingPrices.ForEach(price => itemTemplateSellingPrices.Remove(price));
            this.Items = new MvxObservableCollection<ItemTemplateSellingPrice>(itemTemplateSellingPrices.OrderBy(x => x.Name));
            this.IsListEmpty = this.Items.Count == 0;
        }

        protected override bool CheckItemOrderChange(ItemTemplateSellingPrice oldItem,
            ItemTemplateSellingPrice newItem)
        {
            // Rows are ordered by Name, so a changed name means the row may need to move.
            return !oldItem.Name.Equals(newItem.Name);
        }

        public override Task DeleteItem(ItemTemplateSellingPrice item, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
        }
    }
}
