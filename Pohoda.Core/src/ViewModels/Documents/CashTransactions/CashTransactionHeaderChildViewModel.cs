/*
 * Header view-model for cash transaction documents, built on the accountable-document header; it
 * shows pay date and transaction type and hides payment type and delivery address. It reads and
 * writes the parent document view-model. Changing the date checks the numbering series against the
 * new date, loads another series when needed, rolls the date back if that load fails, and then
 * syncs the payment and tax dates. Choosing a cash register loads numbering series in edit mode
 * and may switch the document to the register's currency and exchange rate, asking the user first
 * when needed. Business-partner changes trigger nothing here.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    public class CashTransactionHeaderChildViewModel<TDocument, TDocumentItem, TCashTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel> : AccountableDocumentHeaderChildViewModel<
        TDocument, TDocumentItem, TCashTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory, TCashTransactionItemViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TCashTransactionViewModel : AccountableDocumentViewModelBase<TDocument, TDocumentItem, TCashTransactionViewModel, TCashTransactionNumericalSerie, TCashTransactionFactory,
            TCashTransactionItemViewModel>, new()
        where TCashTransactionNumericalSerie : NumericalSeriesBase, new()
        where TCashTransactionFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TCashTransactionItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem, TCashTransactionFactory>, new()
    {
        #region Properties

        /// <summary>
        /// Backing cache for TransactionTypeList, filled on first read.
        /// </summary>
        private List<TransactionTypeEnum> transactionTypeList;

        public override bool ShowPaymentType => false;

        public override bool ShowPayDate => true;

        public override bool ShowDeliveryAddress => false;

        protected override bool IsDeliveryAddressVisible => false;

        public override bool ShowTransactionType => true;

        /// <summary>
        /// Builds the list once from every value of the enum and returns the same instance on later
        /// reads.
        /// </summary>
        public List<TransactionTypeEnum> TransactionTypeList =>
            transactionTypeList ?? (transactionTypeList = EnumHelper.GetEnumValuesAsList<TransactionTypeEnum>());

        public override bool IsBankAccountAndCashRegisterInHeaderAllowed => true;

        public string TransactionTypeLabelTitle => SharedStrings.DocumentHeaderTransactionType;

        #endregion

        /// <summary>
        /// Does nothing without a parent or when the date is unchanged. The new date is written at
        /// once and restored to prevDate only when loading a series fails.
        /// </summary>
        public override async Task SetDateAsync(DateTime date)
        {
            if (Parent == null)
            {
                return;
            }

            if (Parent.Data.Date == date)
            {
                return;
            }

            var prevDate = Parent.Data.Date;

            Parent.Data.Date = date;

            // A series covers the date when ValidFrom <= date <= ValidTo, inclusive at both ends.
            // For example, a series ending 31 December does not cover 1 January of the next year,
            // so the default series is tried next.
            if (Parent.ActualNumericalSerie == null ||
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
                    // Cancels the parent's previous series load and stores a fresh source, so only
                    // this load's token is live.
                    Parent.NumericalSerieTokenSource?.Cancel();
                    Parent.NumericalSerieTokenSource = new CancellationTokenSource();

                    if (!(await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token)).IsOk)
                    {
                        // On a failed load the date reverts, and the VAT, order-date and
                        // payment/tax-date steps below are skipped.
                        Parent.Data.Date = prevDate;
                        return;
                    }
                }
            }

            CheckAndSetVatCalculationMethodOnDateChange(nameof(CashTransaction<TDocumentItem>.Date));

            // Only calendar days are compared. An order dated 10 March 15:00 stays on a document
            // dated 10 March 09:00, but an order dated 11 March is cleared and the user is told.
            if (Parent.Data.DateOrder is DateTime dateOrder &&
                dateOrder.Date > Parent.Data.Date.Date)
            {
                Parent.Data.DateOrder = null;
                await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
            }

            // Payment and tax dates follow the document date on every successful change.
            Parent.Data.DatePayment = date;
            Parent.Data.DateTax = date;
        }

        public override Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            return Task.CompletedTask;
        }

        public override Task SetCurrencyFromAddressBookByBusinessPartner(bool isFromStaticCache)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false only when the user declines the currency change. It returns true when no
        /// cash register is set yet or when no change is needed.
        /// </summary>
        public override async Task<bool> SetCashRegisterDependentProperties(Guid? currencyGuid)
        {
            if (!BankAccountAndCashRegisterSupportViewModelComponent.CashRegisterSupportViewModelComponent.IsSelectedCashRegisterAlreadySet)
            {
                return true;
            }

            // The early exit never applies to the home currency, so choosing it always goes
            // through the confirmation and the 1/1 reset.
            if ((Parent.HeaderViewModel.SelectedCurrency.Guid == currencyGuid
                || BankAccountAndCashRegisterSupportViewModelComponent.CashRegisterSupportViewModelComponent.SelectedCashRegister.CurrencyGuid == currencyGuid)
                && currencyGuid != App.Session.HomeCurrency.Guid)
            {
                return true;
            }

            if (!await Parent.HeaderViewModel.ConfirmCurrencyChangeWithDialogWhenNeeded())
            {
                return false;
            }

            await SetCurrencyAndExchangeRateWithQuantity(currencyGuid);
            return true;
        }

        public override async Task LoadEntitySpecificData(CashRegister cashRegister)
        {
            await base.LoadEntitySpecificData(cashRegister);

            // Replaces the parent's cancellation source, cancelling any series load still running.
            Parent.NumericalSerieTokenSource?.Cancel();
            Parent.NumericalSerieTokenSource = new CancellationTokenSource();

            if (Parent.IsInEditMode)
            {
                await NumericalSeriesLoader();

                if (!BankAccountAndCashRegisterSupportViewModelComponent.CashRegisterSupportViewModelComponent.IsSelectedCashRegisterAlreadySet)
                {
                    // Only when no register was set before is the register's currency applied.
                    await SetCurrencyAndExchangeRateWithQuantity(cashRegister.CurrencyGuid);
                }
            }
        }

        private async Task SetCurrencyAndExchangeRateWithQuantity(Guid? currencyGuid)
        {
            // A null guid means the home currency. A guid missing from Currencies gives null.
            var newCurrency = currencyGuid.HasValue
                ? Parent.HeaderViewModel.Currencies?.Find(x => x.Guid == currencyGuid.Value)
                : App.Session.HomeCurrency;

            // A null guid does not equal the home guid, so it takes the lower path: it selects the
            // home currency object and loads a rate instead of forcing 1/1.
            if (currencyGuid == App.Session.HomeCurrency.Guid)
            {
                await Parent.HeaderViewModel.SetSelectedCurrency(newCurrency);
                Parent.Data.SetExchangeRateAndExchangeRateQuantity(1, 1);
                await RaisePropertyChanged(nameof(IsExchangeRateVisible));
                return;
            }

            await Parent.HeaderViewModel.SetSelectedCurrency(newCurrency);
            await Parent.HeaderViewModel.LoadCurrencyExchangeRateAndQuantity();
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            // A tax date changed elsewhere also re-checks the VAT calculation method, just as a
            // document date change does.
            if (e.Property == nameof(CashTransaction<TDocumentItem>.DateTax))
            {
                CheckAndSetVatCalculationMethodOnDateChange(nameof(CashTransaction<TDocumentItem>.DateTax));
            }
        }
    }
}
