/*
 * Drives the header of a cash transaction document. Setting the date makes sure a numerical series
 * covers the new date, rechecks the VAT calculation method, drops an order date that would fall
 * after it, and copies the date into the payment and tax dates. Business-partner changes leave the
 * currency alone. The currency follows the selected cash register through
 * SetCashRegisterDependentProperties and LoadEntitySpecificData, both of which end in
 * SetCurrencyAndExchangeRateWithQuantity. Removing all items first queues them in the item list's
 * ItemsToDelete.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using CashTransactionDocument = Pohoda.Core.DataModels.Documents.CashTransaction;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionHeaderChildViewModel : AccountableDocumentHeaderChildViewModel<CashTransactionDocument
        , CashTransactionItem
        , CashTransactionViewModel
        , CashTransactionNumericalSerie
        , CashTransactionFactory
        , CashTransactionItemViewModel>
    {
        // Pay date is used instead of due date
        public override bool ShowPaymentType { get => false; }
        public override bool ShowPayDate { get => true; }

        // False in all documents which can have DA
        public override bool ShowDeliveryAddress => false;

        public CashTransactionHeaderChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
        }

        public override async Task SetDateAsync(DateTime date)
        {
            if (Parent is null)
            {
                return;
            }

            if (Parent.Data.Date == date)
            {
                return;
            }

            var prevDate = Parent.Data.Date;
            Parent.Data.Date = date;

            // The current series is kept while its ValidFrom to ValidTo range covers the date, so
            // a series valid for a whole year stays while the date moves inside that year.
            // Otherwise the default series is taken if it covers the date, and only if neither
            // does is a series loaded.
            if (Parent.ActualNumericalSerie is null ||
                Parent.ActualNumericalSerie.ValidFrom > date ||
                Parent.ActualNumericalSerie.ValidTo < date)
            {
                if (Parent.DefaultNumericalSerie != null &&
                    Parent.DefaultNumericalSerie.ValidFrom <= date &&
                    Parent.DefaultNumericalSerie.ValidTo >= date)
                {
                    Parent.Data.DocumentNumber = Parent.DefaultDocumentNumber;
                    Parent.ActualNumericalSerie = Parent.DefaultNumericalSerie;
                }
                else
                {
                    // Cancels any load still running from an earlier call before starting a new
                    // one with a fresh token.
                    Parent.NumericalSerieTokenSource?.Cancel();
                    Parent.NumericalSerieTokenSource = new System.Threading.CancellationTokenSource();
                    var result = await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token);
                    if (!result.IsOk)
                    {
                        // A failed load restores the previous date and stops, so the VAT method,
                        // payment date and tax date are left untouched.
                        Parent.Data.Date = prevDate;
                        return;
                    }
                }
            }

            this.CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.Date));

            // Compares calendar days only; an order date later than the new document date is
            // cleared and the user is told.
            if (Parent.Data.DateOrder != null && Parent.Data.DateOrder.Value.Date > Parent.Data.Date.Date)
            {
                Parent.Data.DateOrder = null;
                await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
            }

            Parent.Data.DatePayment = date;
            Parent.Data.DateTax = date;
        }

        /// <summary>
        /// Partner changes leave the header as it is, because the currency here comes from the cash
        /// register and not from the address book.
        /// </summary>
        public override Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            return Task.CompletedTask;
        }

        public override Task SetCurrencyFromAddressBookByBusinessPartner(bool isFromStaticCache)
        {
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Before a register has been selected, this accepts at once. A foreign currency that
        /// already matches the header or the register is accepted as is. The home currency, or any
        /// other change, goes through the confirmation step, and false is returned only when the
        /// user declines it.
        /// </summary>
        protected override async Task<bool> SetCashRegisterDependentProperties(Guid? currencyGuid)
        {
            if (!isSelectedCashRegisterAlreadySet)
            {
                return true;
            }

            if (Parent.HeaderViewModel.SelectedCurrency.Guid == currencyGuid ||
                SelectedCashRegister.CurrencyGuid == currencyGuid)
            {
                if (currencyGuid != App.Session.HomeCurrency.Guid)
                {
                    return true;
                }
            }

            var ok = await Parent.HeaderViewModel.ConfirmCurrencyChangeWithDialogWhenNeeded();
            if (!ok)
            {
                return false;
            }

            await SetCurrencyAndExchangeRateWithQuantity(currencyGuid);
            return true;
        }

        protected override async Task LoadEntitySpecificData(DataModels.CashRegister cashRegister)
        {
            await base.LoadEntitySpecificData(cashRegister);

            // A pending series load is cancelled in every mode, before the reload that happens
            // only in edit mode.
            Parent.NumericalSerieTokenSource?.Cancel();
            Parent.NumericalSerieTokenSource = new System.Threading.CancellationTokenSource();

            if (Parent.IsInEditMode)
            {
                await NumericalSeriesLoader();
                // The currency is taken from the register only when no register was selected
                // before.
                if (!isSelectedCashRegisterAlreadySet)
                {
                    await SetCurrencyAndExchangeRateWithQuantity(cashRegister.CurrencyGuid);
                }
            }
        }

        private async Task SetCurrencyAndExchangeRateWithQuantity(Guid? currencyGuid)
        {
            // Looks the currency up in the header's list, and a null guid means the home currency.
            // With the home currency, the rate and quantity are fixed at 1 and 1; any other
            // currency loads its own rate and quantity.
            var newCurrency = currencyGuid != null
                ? Parent.HeaderViewModel.Currencies?.Find(x => x.Guid == currencyGuid.Value)
                : App.Session.HomeCurrency;

            if (currencyGuid == App.Session.HomeCurrency.Guid)
            {
                await Parent.HeaderViewModel.SetSelectedCurrency(newCurrency);
                Parent.Data.SetExchangeRateAndExchangeRateQuantity(1m, 1);
                await RaisePropertyChanged(() => IsExchangeRateVisible);
            }
            else
            {
                await Parent.HeaderViewModel.SetSelectedCurrency(newCurrency);
                await Parent.HeaderViewModel.LoadCurrencyExchangeRateAndQuantity();
            }
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            if (e.Property == nameof(Parent.Data.DateTax))
            {
                this.CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.DateTax));
            }
        }

        protected override void RemoveItemsAndRecalculate()
        {
            // Items are queued in ItemsToDelete before the base removes them, so the item list
            // keeps track of them.
            if (Parent.ItemsViewModel is CashTransactionItemListChildViewModel itemsViewModel)
            {
                itemsViewModel.AddAllItemsToDelete();
            }

            base.RemoveItemsAndRecalculate();
        }
    }
}
