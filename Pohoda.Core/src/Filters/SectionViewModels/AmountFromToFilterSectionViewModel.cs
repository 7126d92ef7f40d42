/*
 * Holds the currency list and selection for an amount range filter section and mirrors the
 * selected currency's Guid into Filter.CurrencyGuid. Assigning Currencies re-selects the entry
 * that matches the stored Guid, so the currency chosen in a saved filter survives a reload of the
 * list. AreCurrenciesVisible is a notifying flag that is set from outside.
 */
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class AmountFromToFilterSectionViewModel : FilterSectionViewModelBase<AmountFromToFilterSectionModel>
    {
        private bool areCurrenciesVisible;

        public bool AreCurrenciesVisible
        {
            get => areCurrenciesVisible;
            set
            {
                if (areCurrenciesVisible == value)
                {
                    return;
                }

                areCurrenciesVisible = value;
                RaisePropertyChanged(nameof(AreCurrenciesVisible));
            }
        }

        private List<DataModels.Currency> currencies;

        public List<DataModels.Currency> Currencies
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

                // When nothing matches, the selection becomes null, which clears
                // Filter.CurrencyGuid through the setter below unless the selection was already
                // null.
                SelectedCurrency = GetSelectedCurrency(Filter.CurrencyGuid);
            }
        }

        private DataModels.Currency selectedCurrency;

        public DataModels.Currency SelectedCurrency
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
                
                // A currency with an empty Guid is written as null, the same as no selection.
                Filter.CurrencyGuid = SelectedCurrency?.Guid.NullIfEmpty();
            }
        }

        protected DataModels.Currency GetSelectedCurrency(Guid? currencyGuid)
        {
            currencyGuid = currencyGuid.EmptyIfNull();
            // Returns null while Currencies is unset or when no entry matches.
            return Currencies?.FirstOrDefault(c => c.Guid == currencyGuid);
        }
    }
}
