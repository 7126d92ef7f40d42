/*
 * Keeps the payment-data filter model in step with a selling-price picker, a currency picker and a
 * payment-type component. List setters restore the selection whose key the filter already holds,
 * and selection setters write the chosen key back, so the filter must be set before the lists.
 * Selling prices and a fallback selection come from a provider resolved lazily from the IoC
 * container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerPaymentDataFilterSectionViewModel
        : FilterSectionViewModelBase<BusinessPartnerPaymentDataFilterSectionModel>
    {
        private ISellingPriceFilterComboItemsProvider sellingPriceFilterComboItemsProvider;
        private SellingPrice selectedSellingPrice;
        private List<SellingPrice> sellingPrices;
        private List<Currency> currencies;
        private Currency selectedCurrency;
        private PaymentTypeComponent paymentTypeComponent;

        /// <summary>
        /// Resolved on first access and cached in the field, so every later call uses the same
        /// instance.
        /// </summary>
        public ISellingPriceFilterComboItemsProvider SellingPriceFilterComboItemsProvider
            => sellingPriceFilterComboItemsProvider ??
               (sellingPriceFilterComboItemsProvider = Mvx.IoCProvider.Resolve<ISellingPriceFilterComboItemsProvider>());

        public SellingPrice SelectedSellingPrice
        {
            get => selectedSellingPrice;
            set
            {
                // The equality guard keeps a repeated assignment from raising notifications and
                // rewriting the filter.
                if (selectedSellingPrice == value)
                {
                    return;
                }
                
                selectedSellingPrice = value;
                RaisePropertyChanged(nameof(SelectedSellingPrice));
                Filter.SellingPriceCode = SelectedSellingPrice?.Code.NullIfEmpty();
            }
        }

        public List<SellingPrice> SellingPrices
        {
            get => sellingPrices;
            set
            {
                if (sellingPrices == value)
                {
                    return;
                }
                
                sellingPrices = value;
                RaisePropertyChanged(nameof(SellingPrices));
                // Restores the selection from the code stored in the filter. If the new list lacks
                // that code, FirstOrDefault yields null, and when a price was selected before,
                // that null is written back, clearing the filter's code.
                SelectedSellingPrice = GetSelectedSellingPrice(Filter.SellingPriceCode);
            }
        }

        /// <summary>
        /// Loads the list, whose setter first tries to restore the stored code; a restored price
        /// with a non-empty Guid is kept, otherwise the provider picks one from the loaded list, as
        /// when no price matches the stored code.
        /// </summary>
        public async Task SetSellingPrices()
        {
            SellingPrices = await SellingPriceFilterComboItemsProvider.GetSellingPrices();
            if (SelectedSellingPrice != null && SelectedSellingPrice.Guid != System.Guid.Empty)
            {
                return;
            }

            SelectedSellingPrice = SellingPriceFilterComboItemsProvider.GetSelectedSellingPrice(SellingPrices);
        }

        private SellingPrice GetSelectedSellingPrice(string sellingPriceCode)
        {
            sellingPriceCode = sellingPriceCode.EmptyIfNull();
            // Null while SellingPrices is unset, through the null-conditional, and also when no
            // code matches.
            return SellingPrices?.FirstOrDefault(c => c.Code == sellingPriceCode);
        }
        
        /// <summary>
        /// Only notifies; the filter model is not touched here.
        /// </summary>
        public PaymentTypeComponent PaymentTypeComponent
        {
            get => paymentTypeComponent;
            set
            {
                if (paymentTypeComponent == value)
                {
                    return;
                }
                
                paymentTypeComponent = value;
                RaisePropertyChanged(nameof(PaymentTypeComponent));
            }
        }
        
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
                // Same restore step as for selling prices, keyed by the stored currency Guid
                // instead of a code.
                SelectedCurrency = GetSelectedCurrency(Filter.SelectedCurrencyGuid);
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
                
                selectedCurrency = value;
                RaisePropertyChanged(nameof(SelectedCurrency));
                Filter.SelectedCurrencyGuid = SelectedCurrency?.Guid.NullIfEmpty();
            }
        }

        protected Currency GetSelectedCurrency(System.Guid? currencyGuid)
        {
            currencyGuid = currencyGuid.EmptyIfNull();
            return Currencies?.FirstOrDefault(c => c.Guid == currencyGuid);
        }
    }
}
