/*
 * Lists the child item templates of the parent template, priced by one chosen selling price, with
 * a currency code and a total. On the first load it fetches the selling prices valid today, fills
 * in their currency codes and picks a default. Each change of SelectedSellingPrice re-queries the
 * children through a fire-and-forget wrapper that logs failures and shows an alert. The children
 * are sorted, wrapped in grid row view models that share the selected currency code, and summed
 * into PriceSummary. A parent change cancels the running load and starts a new one; selection,
 * deletion, search and resorting do nothing.
 */
namespace Pohoda.Core.ViewModels.ItemTemplates
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DataModels;
    using DataModels.Enums;
    using EntityService.Services;
    using Extensions;
    using Helpers;
    using Logging;
    using Messaging;
    using static Messaging.AppMessages;
    using MvvmCross;
    using MvvmCross.ViewModels;

    public class ItemTemplateToItemTemplateListChildViewModel : ListChildViewModelBase<ItemTemplateViewModel, ItemTemplate, ItemTemplate, NavigationParentItemDetail>
    {
        private List<ItemTemplateGridRowViewModel> itemTemplateGridRowViewModelList;

        private ObservableCollection<SellingPrice> sellingPriceList;
        private SellingPrice selectedSellingPrice;
        private decimal priceSummary;
        private string selectedCurrencyCode;
        /// <summary>
        /// One row view model per child in Items, each carrying the current currency code; the
        /// shown code only ever replaces the whole list.
        /// </summary>
        public List<ItemTemplateGridRowViewModel> ItemTemplateGridRowViewModelList
        {
            get => this.itemTemplateGridRowViewModelList;
            set
            {
                if (EqualityComparer<List<ItemTemplateGridRowViewModel>>.Default.Equals(this.itemTemplateGridRowViewModelList, value))
                {
                    return;
                }

                this.itemTemplateGridRowViewModelList = value;
                this.RaisePropertyChanged(() => this.ItemTemplateGridRowViewModelList);
            }
        }

        public ObservableCollection<SellingPrice> SellingPriceList
        {
            get => this.sellingPriceList;
            set
            {
                if (EqualityComparer<ObservableCollection<SellingPrice>>.Default.Equals(this.sellingPriceList, value))
                {
                    return;
                }

                this.sellingPriceList = value;
                this.RaisePropertyChanged(() => this.SellingPriceList);
            }
        }

        /// <summary>
        /// Setting a different price reloads the children at once; the reload isn't awaited, so the
        /// caller goes on before Items and PriceSummary change.
        /// </summary>
        public SellingPrice SelectedSellingPrice
        {
            get => this.selectedSellingPrice;
            set
            {
                if (this.selectedSellingPrice == value)
                {
                    return;
                }

                this.selectedSellingPrice = value;
                this.RaisePropertyChanged(() => this.SelectedSellingPrice);

                this.UpdateItemTemplateChildrenWithSellingPrice();
            }
        }

        public decimal PriceSummary
        {
            get => this.priceSummary;
            set
            {
                if (EqualityComparer<decimal>.Default.Equals(this.priceSummary, value))
                {
                    return;
                }

                this.priceSummary = value;
                this.RaisePropertyChanged(() => this.PriceSummary);
            }
        }

        public string SelectedCurrencyCode
        {
            // If nothing has been set yet, returns the home currency shortcut and stores it.
            get => this.selectedCurrencyCode ??= SharedStrings.HomeCurrencyShortcut;

            set
            {
                if (EqualityComparer<string>.Default.Equals(this.selectedCurrencyCode, value))
                {
                    return;
                }

                this.selectedCurrencyCode = value;
                this.RaisePropertyChanged(() => this.SelectedCurrencyCode);
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // Cancels the token of a load still running for the previous parent, then starts a new
            // load with a fresh source.
            this.LoadListCancellationToken?.Cancel();
            this.LoadListCancellationToken = new CancellationTokenSource();

            this.LoadList(this.LoadListCancellationToken.Token);
        }

        public override List<string> GetActionList(ItemTemplate item)
        {
            return new List<string>();
        }

        public override void SearchFilter(string keyword) { }

        protected override bool CheckItemOwnership(ItemTemplate item)
        {
            return item.Guid == this.Parent.Data.Guid;
        }

        protected override Task ItemSelectedAction(ItemTemplate item)
        {
            return Task.CompletedTask;
        }

        protected override void Resort() { }

        protected override async Task LoadListAsync(CancellationToken token)
        {
            await this.InitSellingPrices(token);

            // Needed when the selection stays the same, because only a change of
            // SelectedSellingPrice triggers a reload through its setter.
            await this.UpdateItemTemplateChildrenWithSellingPriceAsync();
        }

        protected override bool CheckItemOrderChange(ItemTemplate oldItem, ItemTemplate newItem)
        {
            return !oldItem.Name.Equals(newItem.Name);
        }

        public override Task DeleteItem(ItemTemplate item, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
        }

        private async Task InitSellingPrices(CancellationToken token)
        {
            // Runs only on the first load; after that the list and the user's choice are kept
            // across parent changes.
            if (this.SellingPriceList == null)
            {
                this.SellingPriceList = await DocumentHelper.LoadSellingPricesByDocumentDate(DateTime.Today);

                // With no prices valid today, nothing is selected and the update that follows
                // reports an empty list.
                if (!this.SellingPriceList.Any())
                {
                    return;
                }

                foreach (var sellingPrice in this.SellingPriceList)
                {
                    var currency = App.Session.Currencies.Find(x => x.Guid == sellingPrice.CurrencyGuid);

                    if (currency != null)
                    {
                        sellingPrice.CurrencyCode = currency.Code;
                    }
                }

                // A single price is chosen whatever its type. Otherwise the first basic price is
                // chosen, or null if there is none, and that leaves the list empty.
                if (this.SellingPriceList.Count == 1)
                {
                    this.SelectedSellingPrice = this.SellingPriceList.First();
                }
                else
                {
                    this.SelectedSellingPrice = this.SellingPriceList.FirstOrDefault(x => x.Type == SellingPriceTypeEnum.BasicPrice);
                }
            }
        }

        /// <summary>
        /// Made async void so the property setter can start it. Exceptions are caught here because
        /// none could reach the setter.
        /// </summary>
        private async void UpdateItemTemplateChildrenWithSellingPrice()
        {
            try
            {
                await this.UpdateItemTemplateChildrenWithSellingPriceAsync();
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(Logging.Models.LoggedError.Create(ex, $"{this.GetType().Name}.UpdateItemTemplateChildrenWithSellingPrice"));

                await this.UserInteractionService.ShowAlertDialogAsync(
                    SharedStrings.ErrorLoadingItemTemplateChildren, SharedStrings.Error);
            }
        }

        private async Task UpdateItemTemplateChildrenWithSellingPriceAsync()
        {
            // Without a selected price or loaded parent data there is nothing to query, so the
            // list is marked empty with a zero total.
            if (this.SelectedSellingPrice is null || this.Parent?.Data is null)
            {
                this.IsListEmpty = true;

                this.PriceSummary = decimal.Zero;
                return;
            }

            var itemTemplateChildren = await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetItemTemplateChildrenWithSellingPriceAsync(this.Parent.Data.Guid, this.SelectedSellingPrice.Guid);

            if (itemTemplateChildren.Any())
            {
                this.Items = new MvxObservableCollection<ItemTemplate>(itemTemplateChildren.OrderBy(x => x.NameNormalized));

                var rowList = this.Items.Select(i => new ItemTemplateGridRowViewModel(i)).ToList();

                // A price without a currency uses the home currency; for a currency the session
                // doesn't know, the previous code stays.
                if (this.SelectedSellingPrice.CurrencyGuid != null)
                {
                    var currency =
                        App.Session.Currencies.Find(x => x.Guid == this.SelectedSellingPrice.CurrencyGuid);

                    if (currency != null)
                        this.SelectedCurrencyCode = currency.GetSymbolOrCode();
                }
                else
                {
                    this.SelectedCurrencyCode = SharedStrings.HomeCurrencyShortcut;
                }

                foreach (var row in rowList)
                {
                    row.SelectedCurrencyCode = this.SelectedCurrencyCode;
                }

                // Assigned only after every row has its code, so the view gets complete rows in
                // one change notification.
                this.ItemTemplateGridRowViewModelList = rowList;
            }
            else
            {
                this.Items = new MvxObservableCollection<ItemTemplate>();
            }

            this.IsListEmpty = this.Items == null || this.Items.Count == 0;

            if (this.IsListEmpty)
            {
                this.PriceSummary = decimal.Zero;
            }
            else
            {
                // Rows missing a unit price or a quantity are skipped. For example, 2 × 10.50 and
                // 3 × 4.00 give 33.00, and a row with no quantity adds nothing.
                this.PriceSummary = itemTemplateChildren
                    .Where(x => x.UnitPrice.HasValue && x.Quantity.HasValue)
                    .Sum(x => x.UnitPrice.Value * x.Quantity.Value);
            }
        }
    }
}
