/*
 * Loads the selling prices valid for a document date and keeps one of them selected, publishing a
 * SellingPriceChangedMessage each time the selection changes. Callers set the date, concept flag,
 * price type code and business partner through the fluent With methods and then call Initialize,
 * which reads that state to load the list and pick a price. Editability and visibility set through
 * With methods apply at once. Initialize also subscribes once to FilterSellingPriceChangedMessage,
 * so a filter can switch the selection to a price already in the list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Helpers;
using Pohoda.Core.Messenger;
using Pohoda.Core.Util;


namespace Pohoda.Core.Components.SellingPrices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class SellingPricePicker : MvxNotifyPropertyChanged, ISellingPricePicker
    {
        private bool isConcept;
        private string sellingPriceType;
        private Guid? businessPartnerId;
        private DateTime date;

        private MvxSubscriptionToken onFilterSellingPriceChangedMvxSubscriptionToken;

        private IMvxMessenger messenger;

        private MvxObservableCollection<SellingPrice> sellingPrices;
        private SellingPrice selectedSellingPrice;

        private bool canBeVisible = true;
        private bool isEditable;

        protected IMvxMessenger Messenger => messenger ??= Mvx.IoCProvider.Resolve<IMvxMessenger>();

        public MvxObservableCollection<SellingPrice> SellingPrices
        {
            // The getter creates an empty collection when the field is null, so after Clear
            // readers get an empty list and IsVisible is false rather than failing.
            get => sellingPrices ??= new MvxObservableCollection<SellingPrice>();
            [param: AllowNull]
            private set
            {
                if (sellingPrices == value)
                {
                    return;
                }

                sellingPrices = value;
                RaisePropertyChanged(nameof(SellingPrices));
                // IsVisible depends on the count, so it is raised here too; items added to the
                // same collection in place do not pass through this setter.
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public SellingPrice SelectedSellingPrice
        {
            get => selectedSellingPrice;
            set
            {
                if (selectedSellingPrice == value)
                {
                    return;
                }

                selectedSellingPrice = value;
                RaisePropertyChanged(nameof(SelectedSellingPrice));
                // Publishes on every real change, including the change to null made by Clear, with
                // this picker as the sender.
                Mvx.IoCProvider.Resolve<IMvxMessenger>()
                    .Publish(new SellingPriceChangedMessage(SelectedSellingPrice, this));
            }
        }

        public bool IsVisible => SellingPrices.Count > 0 && canBeVisible;

        public bool IsEditable
        {
            get => isEditable;
            private set
            {
                if (isEditable == value)
                {
                    return;
                }

                isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        public async Task Initialize()
        {
            // The token guard keeps a single subscription, even when Initialize runs again for a
            // new date.
            if (onFilterSellingPriceChangedMvxSubscriptionToken == null)
            {
                onFilterSellingPriceChangedMvxSubscriptionToken =
                    Messenger.Subscribe<FilterSellingPriceChangedMessage>(message =>
                    {
                        OnFilterSellingPriceChanges(message.SelectedSellingPriceGuid);
                    });
            }

            var loadedSellingPrices = await DocumentHelper.LoadSellingPricesByDocumentDate(date);

            // With no prices for the date, both the selection and the list are reset.
            if (!loadedSellingPrices.Any())
            {
                Clear();
                return;
            }

            foreach (var sellingPrice in loadedSellingPrices)
            {
                // CurrencyCode is filled from the session currencies; a price whose currency Guid
                // is not found keeps its existing code.
                var currency =
                    App.Session.Currencies.Find(x => x.Guid == sellingPrice.CurrencyGuid);
                if (currency != null)
                {
                    sellingPrice.CurrencyCode = currency.Code;
                }
            }

            this.SellingPrices = loadedSellingPrices;

            // A lone price is selected whatever the settings are; with several, the rules in
            // GetSellingPriceToSelect decide.
            SelectedSellingPrice = SellingPrices.Count == 1 ? SellingPrices.First() : GetSellingPriceToSelect();
        }

        public void Clear()
        {
            SelectedSellingPrice = null;
            SellingPrices = null;
        }

        public ISellingPricePicker WithIsEditable(bool passedIsEditable)
        {
            IsEditable = passedIsEditable;

            return this;
        }

        public ISellingPricePicker WithCanBeVisible(bool passedCanBeVisible)
        {
            canBeVisible = passedCanBeVisible;
            RaisePropertyChanged(nameof(IsVisible));

            return this;
        }

        public ISellingPricePicker WithDate(DateTime passedDate)
        {
            date = passedDate;

            return this;
        }

        public ISellingPricePicker WithConcept(bool passedIsConcept)
        {
            isConcept = passedIsConcept;

            return this;
        }

        public ISellingPricePicker WithSellingPriceType(string passedSellingPriceType)
        {
            sellingPriceType = passedSellingPriceType;

            return this;
        }

        public ISellingPricePicker WithBusinessPartnerId(Guid? passedBusinessPartnerId)
        {
            businessPartnerId = passedBusinessPartnerId;
            return this;
        }

        /// <summary>
        /// Picks a price in three tiers: for a concept, the user's default price if it is in the
        /// list; for a non-concept document, or a concept with a business partner, the price whose
        /// Code equals sellingPriceType; otherwise the first BasicPrice. Example: a concept with no
        /// user default and no partner skips the code lookup and falls back to BasicPrice. The
        /// result is null if no tier matches.
        /// </summary>
        private SellingPrice GetSellingPriceToSelect()
        {
            SellingPrice specifiedUserSellingPrice = null;
            if (isConcept)
            {
                if (App.Session.UserInfo.DefaultSellingPriceGuid != null)
                {
                    specifiedUserSellingPrice =
                        SellingPrices.FirstOrDefault(x => x.Guid == App.Session.UserInfo.DefaultSellingPriceGuid);
                }
            }

            SellingPrice sellingPrice = null;

            if (isConcept && specifiedUserSellingPrice != null)
            {
                sellingPrice = specifiedUserSellingPrice;
            }
            else if(!isConcept || businessPartnerId != null)
            {
                sellingPrice = SellingPrices.FirstOrDefault(x => x.Code == sellingPriceType);
            }

            return sellingPrice ??
                   SellingPrices.FirstOrDefault(x => x.Type == SellingPriceTypeEnum.BasicPrice);
        }

        private void OnFilterSellingPriceChanges(Guid sellingPriceGuid)
        {
            // Messages are ignored while no prices are loaded, and a Guid that is not in the list
            // leaves the selection unchanged.
            if (SellingPrices.Count == 0)
            {
                return;
            }

            var sellingPriceByGuid = SellingPrices.FirstOrDefault(x => x.Guid == sellingPriceGuid);
            if (sellingPriceByGuid != null)
            {
                SelectedSellingPrice = sellingPriceByGuid;
            }
        }
    }
}
