/*
 * Backs the header of a document template: it preselects the destination document type from the
 * parent's data, loads the session currencies and picks the template's currency, and keeps the
 * parent's exchange rate and quantity in step with that currency. Choosing a currency writes its
 * guid and symbol into Parent.Data and then looks up a rate. The home currency clears the rate. A
 * foreign currency uses rate items cached by exchange-rate-set date, loading or downloading the
 * set when it is not cached. When nothing usable is found, or the change throws, the rate and
 * quantity fall back to 1 and 1 with a toast. Parent data changes drive the title, the daily/fixed
 * switch text and recalculation of items and recapitulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services;
using Pohoda.Core.Services.DocumentExchangeRateServices;
using Pohoda.Core.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateHeaderChildViewModel : ChildViewModelBase<DocumentTemplateViewModel>
    {
        private DocumentTemplateDocumentTypeEnum selectedDestinationDocumentType;
        private List<DocumentTemplateDocumentTypeEnum> documentTemplateDocumentTypeEnumList;
        /// <summary>
        /// Delay handed to the debouncing service before a currency change is applied on iOS, once
        /// a currency has already been set.
        /// </summary>
        private const int AfterComboChangedRecalculationTimeout = 500;
        private IDocumentExchangeRateService<IssuedInvoice> exchangeRateService;
        /// <summary>
        /// Rate items of loaded exchange rate sets, keyed by the set date used for lookup; entries
        /// are only added, at the repository load below, and live as long as this view model.
        /// </summary>
        private Dictionary<DateTime, IEnumerable<CurrencyExchangeRateItem>> exchangeRateItemsByDateDictionary;
        private List<Currency> currencies;
        /// <summary>
        /// Becomes true the first time SetSelectedCurrency writes a non-null currency into
        /// Parent.Data; from then on, iOS selections are debounced.
        /// </summary>
        private bool isSelectedCurrencyAlreadySet;
        private Currency selectedCurrency;

        public virtual DocumentTemplateDocumentTypeEnum SelectedDestinationDocumentType
        {
            get => selectedDestinationDocumentType;
            set
            {
                if (selectedDestinationDocumentType == value)
                {
                    return;
                }

                selectedDestinationDocumentType = value;
                RaisePropertyChanged(nameof(SelectedDestinationDocumentType));
            }
        }

        public List<DocumentTemplateDocumentTypeEnum> DocumentTemplateDocumentTypeEnumList
            => documentTemplateDocumentTypeEnumList ??=
               EnumHelper.GetEnumValuesAsList<DocumentTemplateDocumentTypeEnum>();

        public IMvxAsyncCommand ForeignCurrencyExchangeRateInfoIconCommand => new MvxAsyncCommand(async () => await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Info, SharedStrings.ExchangeRateDocumentTemplateInformation));

        public string IsExchangeRateDailySwitchText
        {
            get
            {
                // Going through a string makes a null Parent.Data yield false, which shows the
                // fixed-rate text.
                bool.TryParse(Parent.Data?.IsExchangeRateDaily.ToString(), out var value);

                return value ? SharedStrings.DailyExchangeRate : SharedStrings.FixedExchangeRate;
            }
        }

        public bool IsExchangeRateDailyEditable => Parent.IsEditable && Parent.IsInEditMode;

        public bool IsExchangeRateVisible
        {
            get
            {
                bool result = false;

                if (SelectedCurrency != null)
                {
                    // Visible only when a currency is selected and the template is flagged as
                    // being in a foreign currency; a null Parent.Data parses as false.
                    bool.TryParse(Parent.Data?.IsInForeignCurrency.ToString(), out result);
                }

                return result;
            }
        }

        #region Dependency Injection

        private IDocumentExchangeRateService<IssuedInvoice> ExchangeRateService => exchangeRateService ??= MvvmCross.Mvx.IoCProvider.Resolve<IDocumentExchangeRateService<IssuedInvoice>>();

        #endregion

        private Dictionary<DateTime, IEnumerable<CurrencyExchangeRateItem>> ExchangeRateItemsByDateDictionary => exchangeRateItemsByDateDictionary ??= new Dictionary<DateTime, IEnumerable<CurrencyExchangeRateItem>>();

        public List<Currency> Currencies
        {
            get => currencies;
            set
            {
                if (currencies == value)
                {
                    return;
                }

                currencies = value;
                RaisePropertyChanged(nameof(Currencies));
            }
        }

        public Currency SelectedCurrency
        {
            get => selectedCurrency;
            set
            {
                if (selectedCurrency == value)
                {
                    return;
                }

                // Without parent data the selection is dropped and the backing field keeps its old
                // value.
                if (Parent?.Data == null)
                {
                    return;
                }
                // On iOS, later changes wait for the debounce delay before running; the first
                // selection and every selection on other platforms start at once. The setter never
                // assigns the field itself, because SetSelectedCurrency does that.
                if (AppFeatureDetection.IsIosPlatform && isSelectedCurrencyAlreadySet)
                {
                    DebouncingDelayService.DoWithDelay(AfterComboChangedRecalculationTimeout, () => StartCurrencyChangeAsync(value));
                }
                else
                {
                    StartCurrencyChange(value);
                }
            }
        }

        public DocumentTemplateHeaderChildViewModel()
        {
            RaisePropertyChanged(nameof(IsExchangeRateVisible));
        }

        /// <summary>
        /// The currency list must be loaded before preselection, because PreselectCurrencyAsync
        /// looks the stored guid up in Currencies.
        /// </summary>
        public override async Task LoadAdditionalData()
        {
            await base.LoadAdditionalData();
            PreselectDefaultDestinationDocumentType();
            await LoadAndPreselectCurrency();
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent?.Data == null)
            {
                return;
            }
            RaisePropertyChanged(nameof(IsExchangeRateDailySwitchText));
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            if (e.Property.Equals(nameof(Parent.Data.DocumentTemplateName)))
            {
                Parent.UpdateViewTitle(Parent.Data.DocumentTemplateName);
                RaisePropertyChanged(nameof(Title));
            }

            if (e.Property == nameof(Parent.Data.ExchangeRate))
            {
                // A new exchange rate changes converted prices, so items and recapitulation are
                // recalculated.
                Parent.RecalculateDocumentTemplateItemsAndRecapitulation();
            }

            if (e.Property.Equals(nameof(Parent.Data.IsExchangeRateDaily)))
            {
                RaisePropertyChanged(nameof(IsExchangeRateDailySwitchText));
            }
        }

        private void PreselectDefaultDestinationDocumentType()
        {
            if (Parent?.Data == null)
            {
                return;
            }

            SelectedDestinationDocumentType = Parent.Data.DestinationDocumentType;
        }

        private async Task LoadAndPreselectCurrency()
        {
            LoadCurrencyList();
            await PreselectCurrencyAsync();
        }

        private void LoadCurrencyList()
        {
           // A new list instance is assigned, so the setter's reference check passes and raises a
           // change.
           Currencies = new List<Currency>(App.Session.Currencies);
        }

        /// <summary>
        /// Fire-and-forget wrapper that lets the property setter start the async change;
        /// StartCurrencyChangeAsync catches its own exceptions.
        /// </summary>
        private async void StartCurrencyChange(Currency value)
        {
            await StartCurrencyChangeAsync(value);
        }

        private async Task StartCurrencyChangeAsync(Currency value)
        {
            // Any failure while selecting or loading the rate leaves the document with rate 1 and
            // quantity 1 instead of a half-updated state.
            try
            {
                await SetSelectedCurrency(value);
                await LoadCurrencyExchangeRateAndQuantity();
            }
            catch (Exception)
            {
                await SetDefaultExchangeRateAndExchangeRateQuantity();
            }
        }

        /// <summary>
        /// Assigns the field directly, bypassing the setter's equality check and debounce.
        /// Parent.Data is only updated for a non-null currency, but a null value still clears the
        /// selection and raises both notifications.
        /// </summary>
        public async Task SetSelectedCurrency(Currency value)
        {

            selectedCurrency = value;

            if (Parent?.Data != null && selectedCurrency != null)
            {
                Parent.Data.CurrencyGuid = selectedCurrency.Guid;
                Parent.Data.CurrencySymbol = selectedCurrency.GetSymbolOrCode();

                isSelectedCurrencyAlreadySet = true;
            }
            await RaisePropertyChanged(nameof(SelectedCurrency));
            await RaisePropertyChanged(nameof(IsExchangeRateVisible));
        }

        private async Task PreselectCurrencyAsync()
        {
            if (Parent?.Data == null || Currencies == null)
            {
                return;
            }

            // An empty stored guid selects the home currency; a stored guid missing from
            // Currencies makes Find return null, so nothing is selected.
            var currencyToSelect = !Parent.Data.CurrencyGuid.IsEmpty() ? Currencies.Find(x=> x.Guid == Parent.Data.CurrencyGuid) : App.Session.HomeCurrency;

            await SetSelectedCurrency(currencyToSelect);
           
            // With a fixed rate the stored rate is kept and only prices are recalculated; a daily
            // rate is reloaded first.
            if (!Parent.Data.IsExchangeRateDaily)
            {
                await Parent.RecalculateDocumentTemplateItemsAndRecapitulationAsync();
                return;
            }

            await ReloadCurrencyExchangeRateAndRecalculatePricesAsync();
        }

        private async Task ReloadCurrencyExchangeRateAndRecalculatePricesAsync()
        {
            // Snapshot used to skip recalculation when the reload gives back the same values, for
            // example rate 25.1 and quantity 1 both times.
            decimal? originalExchangeRate = Parent.Data.ExchangeRate;
            int? originalExchangeRateQuantity = Parent.Data.ExchangeRateQuantity;

            await LoadCurrencyExchangeRateAndQuantity();

            if (originalExchangeRate == Parent.Data.ExchangeRate && originalExchangeRateQuantity == Parent.Data.ExchangeRateQuantity)
            {
                return;
            }
            await Parent.RecalculateDocumentTemplateItemsAndRecapitulationAsync();
        }

        public async Task LoadCurrencyExchangeRateAndQuantity()
        {
            // No selection or the home currency means no conversion, so rate and quantity become
            // null.
            if (SelectedCurrency == null || SelectedCurrency.Guid == App.Session.HomeCurrency.Guid)
            {
                Parent.Data.SetExchangeRateAndExchangeRateQuantity(null, null);
                await RaisePropertyChanged(nameof(IsExchangeRateVisible));
                return;
            }

            // Item1 of the returned tuple is the date of the set to request; it doubles as the
            // cache key.
            var exchangeRateSetLoadDate = ExchangeRateService.DetermineExchangeRateSetLoadDate(Mvx.IoCProvider.Resolve<IDateTimeService>().Today).Item1;

            // A cached date needs no repository or download work.
            if (ExchangeRateItemsByDateDictionary.ContainsKey(exchangeRateSetLoadDate))
            {
                await SetExchangeRateAndQuantity(exchangeRateSetLoadDate);
                return;
            }


            ExchangeRateSet exchangeRateSet;
            using (ExchangeRateService.DoWithViewModel(Parent))
            {
                exchangeRateSet = await ExchangeRateService.LoadOrDownloadExchangeRateSet(exchangeRateSetLoadDate);
            }

            if (exchangeRateSet == null)
            {
                await SetDefaultExchangeRateAndExchangeRateQuantity();
                return;
            }
            
            // When the returned set carries a different date, its date part becomes the cache key
            // and the date shown in the toast.
            if (exchangeRateSetLoadDate != exchangeRateSet.Date)
            {
                exchangeRateSetLoadDate = exchangeRateSet.Date.Date;
            }

            // Empty item lists are not cached. In that case, and when the adjusted date is already
            // cached, the call falls through to a lookup in the cache, which falls back to
            // defaults if the cache has nothing.
            if (!ExchangeRateItemsByDateDictionary.ContainsKey(exchangeRateSetLoadDate))
            {
                var currencyExchangeRateItems = Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemRepository>().GetCurrencyExchangeRateItemListByExchangeRateSetGuid(exchangeRateSet.Guid);

                if (currencyExchangeRateItems.Count > 0)
                {
                    ExchangeRateItemsByDateDictionary[exchangeRateSetLoadDate] = currencyExchangeRateItems;
                    await SetExchangeRateAndQuantity(exchangeRateSetLoadDate, currencyExchangeRateItems);
                    return;
                }
            }
            await SetExchangeRateAndQuantity(exchangeRateSetLoadDate);
        }

        /// <summary>
        /// Finds the rate item for SelectedCurrency, either in the freshly loaded list or in the
        /// cache for the given date. A match sets rate and quantity and reports the set date; no
        /// match applies the 1/1 defaults.
        /// </summary>
        private async Task SetExchangeRateAndQuantity(DateTime exchangeRateSetLoadDate, List<CurrencyExchangeRateItem> currencyExchangeRateItemList = null)
        {
            CurrencyExchangeRateItem currencyExchangeRateItem = null;

            if (currencyExchangeRateItemList != null)
            {
                currencyExchangeRateItem =
                    currencyExchangeRateItemList.Find(x => x.CurrencyGuid == SelectedCurrency.Guid);
            }
            else
            {
                ExchangeRateItemsByDateDictionary.TryGetValue(exchangeRateSetLoadDate,
                    out var currencyExchangeRateItemsByDate);

                if (currencyExchangeRateItemsByDate != null)
                    currencyExchangeRateItem =
                        currencyExchangeRateItemsByDate.FirstOrDefault(x => x.CurrencyGuid == SelectedCurrency.Guid);
            }

            if (currencyExchangeRateItem != null)
            {
                Parent.Data.SetExchangeRateAndExchangeRateQuantity(currencyExchangeRateItem.ExchangeRate, currencyExchangeRateItem.Quantity);
                await RaisePropertyChanged(nameof(IsExchangeRateVisible));
                UserInteractionService.ShowToast(string.Format(SharedStrings.ExchangeRateSetLoaded, exchangeRateSetLoadDate.ToShortDateString()));
            }
            else
            {
                await SetDefaultExchangeRateAndExchangeRateQuantity();
            }
        }

        private async Task SetDefaultExchangeRateAndExchangeRateQuantity()
        {
            // Neutral rate used whenever no exchange rate item is available.
            Parent.Data.SetExchangeRateAndExchangeRateQuantity(1, 1);
            await RaisePropertyChanged(nameof(IsExchangeRateVisible));
            UserInteractionService.ShowToast(SharedStrings.NoExchangeRateSetAvailable);
        }
    }
}
