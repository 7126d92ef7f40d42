/*
 * Keeps the cash-transaction payment filter in step with a currency picker and a cash-register
 * picker. List setters restore each selection from the Guid held in the filter, and selection
 * setters write the Guid back. Choosing a cash register also replaces the filter's currency with
 * the register's own currency, unless the change runs inside
 * ExecuteAndSkipCashRegisterCurrencyUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class CashTransactionPaymentFilterSectionViewModel
        : FilterSectionViewModelBase<CashTransactionPaymentFilterSectionModel>
    {
        private List<Currency> currencies;
        private Currency selectedCurrency;
        private List<CashRegister> cashRegisters;
        private CashRegister selectedCashRegister;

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
                SelectedCurrency = GetSelectedCurrency(Filter.CurrencyGuid);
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
                Filter.CurrencyGuid = SelectedCurrency?.Guid.NullIfEmpty();
            }
        }
       
        public List<CashRegister> CashRegisters
        {
            get => cashRegisters;
            set
            {
                if (cashRegisters == value)
                {
                    return;
                }
                
                cashRegisters = value;
                RaisePropertyChanged(nameof(CashRegisters));
                // Restoring a register from the filter counts as choosing it, so when the
                // selection changes this also resets the currency to the register's one unless the
                // update is being skipped.
                SelectedCashRegister = GetSelectedCashRegister(Filter.CashRegisterGuid);
            }
        }
       
        public CashRegister SelectedCashRegister
        {
            get => selectedCashRegister;
            set
            {
                if (selectedCashRegister == value)
                {
                    return;
                }
                
                selectedCashRegister = value;
                RaisePropertyChanged(nameof(SelectedCashRegister));
                Filter.CashRegisterGuid = SelectedCashRegister?.Guid.NullIfEmpty();

                // With the flag set, only the register Guid is stored and the currency choice is
                // left untouched.
                if (SkipCashRegisterCurrencyUpdate)
                {
                    return;
                }
                
                // A null register writes a null currency Guid. If Currencies is not loaded yet,
                // the lookup returns null; with no currency selected before, the Guid stays in the
                // filter and a later Currencies assignment selects that currency.
                Filter.CurrencyGuid = SelectedCashRegister?.CurrencyGuid;
                SelectedCurrency = GetSelectedCurrency(Filter.CurrencyGuid);
            }
        }
        
        protected Currency GetSelectedCurrency(System.Guid? currencyGuid)
        {
            currencyGuid = currencyGuid.EmptyIfNull();
            return Currencies?.FirstOrDefault(c => c.Guid == currencyGuid);
        }
        
        private CashRegister GetSelectedCashRegister(System.Guid? cashRegisterGuid)
        {
            cashRegisterGuid = cashRegisterGuid.EmptyIfNull();
            return CashRegisters?.FirstOrDefault(c => c.Guid == cashRegisterGuid);
        }

        public bool SkipCashRegisterCurrencyUpdate { get; private set; }

        /// <summary>
        /// The flag is set only for the duration of the block and reset in finally, so an exception
        /// thrown inside still restores normal behaviour.
        /// </summary>
        public void ExecuteAndSkipCashRegisterCurrencyUpdate(System.Action codeBlock)
        {
            SkipCashRegisterCurrencyUpdate = true;
            try
            {
                codeBlock();
            }
            finally
            {
                SkipCashRegisterCurrencyUpdate = false;
            }
        }
    }
}
