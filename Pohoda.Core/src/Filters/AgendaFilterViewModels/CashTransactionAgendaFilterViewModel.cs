/*
 * Builds and runs the filter panel for cash transaction documents. It creates section view models
 * bound to section models on FilterModel, orders them into the list that CreateFilters returns,
 * and checks the chosen criteria before the base check runs. It also turns summary query rows into
 * receipt, issue and net totals. InitializeFilterViewModel assigns the sections that CreateFilters
 * and ReloadFilterSectionViewModelFilterStates use, so it has to run before them. The currency
 * chosen in the payment section decides whether foreign-currency totals are filled. In every net
 * total, receipts count as positive and issues as negative.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Filters.SectionViewModels;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    /// <summary>
    /// The generic arguments tie the shared document-agenda logic to the cash transaction filter
    /// model, document type and summary model.
    /// </summary>
    public class CashTransactionAgendaFilterViewModel : DocumentAgendaFilterViewModel<CashTransactionAgendaFilterModel, CashTransaction<CashTransactionItem>, CashTransactionFilterSummaryModel>
    {
        public DateFromToFilterSectionViewModel PaymentDateFromToFilterViewModel { get; set; }
        public DateFromToFilterSectionViewModel TaxDateFromToFilterViewModel { get; set; }
        public CashTransactionPaymentFilterSectionViewModel CashTransactionPaymentFilterSectionViewModel { get; set; }
        public CashTransactionTypeFilterSectionViewModel CashTransactionTypeFilterSectionViewModel { get; set; }
        public CashTransactionLiquidationTypeFilterSectionViewModel CashTransactionLiquidationTypeFilterSectionViewModel { get; set; }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            // The base sections come first, and the additions below keep their call order in the
            // returned list.
            var filters = base.CreateFilters();
            filters.Add(IssuedDateFromToFilterSectionViewModel);
            filters.Add(PaymentDateFromToFilterViewModel);

            // The tax date section is listed only for VAT payers. For other payer types it is
            // still created and rebound on reload, but it is left out of this list.
            if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
            {
                filters.Add(TaxDateFromToFilterViewModel);
            }

            filters.Add(CashTransactionPaymentFilterSectionViewModel);
            filters.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            filters.Add(TextFromToFilterSectionViewModel);
            filters.Add(CashTransactionTypeFilterSectionViewModel);
            filters.Add(CashTransactionLiquidationTypeFilterSectionViewModel);
            filters.Add(DocumentCenterAndActivityFilterSectionViewModel);
            filters.Add(SynchronizationStatusFilterSectionViewModel);
            // The summary section is added last, after all the criteria sections.
            filters.Add(DocumentFilterSummaryViewModel);

            return filters;
        }

        protected override async Task InitializeFilterViewModel()
        {
            // Base initialization runs before the sections below read the section models from
            // FilterModel.
            await base.InitializeFilterViewModel();

            PaymentDateFromToFilterViewModel = new DateFromToFilterSectionViewModel()
            {
                FilterTitle = SharedStrings.DocDatePayment,
                Filter = FilterModel.PaymentDateFromToFilterSectionModel,
            };

            TaxDateFromToFilterViewModel = new DateFromToFilterSectionViewModel()
            {
                FilterTitle = SharedStrings.TaxDate,
                Filter = FilterModel.TaxDateFromToFilterSectionModel,
            };           

            // Currencies are filled when the section is built. The reload step later selects the
            // first entry of this list.
            CashTransactionPaymentFilterSectionViewModel = new CashTransactionPaymentFilterSectionViewModel()
            {
                FilterTitle = SharedStrings.LQAmount,
                Filter = FilterModel.CashTransactionPaymentFilterSectionModel,
                Currencies = GetCurrencies()
            };            

            // The cash register list is assigned inside ExecuteAndSkipCashRegisterCurrencyUpdate
            // instead of directly. Its first entry is the placeholder that GetCashRegisters
            // inserts.
            CashTransactionPaymentFilterSectionViewModel.ExecuteAndSkipCashRegisterCurrencyUpdate(() =>
            {
                CashTransactionPaymentFilterSectionViewModel.CashRegisters = GetCashRegisters();
            });
                                   
            CashTransactionTypeFilterSectionViewModel = new CashTransactionTypeFilterSectionViewModel
            {
                Filter = FilterModel.CashTransactionTypeFilterSectionModel,
                FilterTitle = SharedStrings.FilterDocumentType,
            };

            CashTransactionLiquidationTypeFilterSectionViewModel = new CashTransactionLiquidationTypeFilterSectionViewModel
            {
                Filter = FilterModel.CashTransactionLiquidationTypeFilterSectionModel,
                FilterTitle = SharedStrings.FilterLiquidationType,
            };
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // Each section is rebound to the section model that FilterModel currently holds, after
            // the base sections have been reloaded.
            TaxDateFromToFilterViewModel.Filter = FilterModel.TaxDateFromToFilterSectionModel;
            PaymentDateFromToFilterViewModel.Filter = FilterModel.PaymentDateFromToFilterSectionModel;
            CashTransactionPaymentFilterSectionViewModel.Filter = FilterModel.CashTransactionPaymentFilterSectionModel;
            // The selections go back to the first entries. For cash registers that entry is always
            // the "not selected" placeholder, so the register list is never empty here. An empty
            // currency list would leave the selected currency null.
            CashTransactionPaymentFilterSectionViewModel.SelectedCurrency = CashTransactionPaymentFilterSectionViewModel.Currencies.FirstOrDefault();
            CashTransactionPaymentFilterSectionViewModel.SelectedCashRegister = CashTransactionPaymentFilterSectionViewModel.CashRegisters.FirstOrDefault();
            CashTransactionTypeFilterSectionViewModel.Filter = FilterModel.CashTransactionTypeFilterSectionModel;
            CashTransactionLiquidationTypeFilterSectionViewModel.Filter = FilterModel.CashTransactionLiquidationTypeFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(CashTransactionAgendaFilterModel filterModel)
        {
            // At least one of receipt or issue must be ticked. Because this check runs first, an
            // input missing both the type and the liquidation choice reports only the type error.
            if (!filterModel.CashTransactionTypeFilterSectionModel.IsReceipt && !filterModel.CashTransactionTypeFilterSectionModel.IsIssue)
            { 
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneDocumentType);
            }

            // At least one of liquidation or cash transaction must be ticked.
            if (!filterModel.CashTransactionLiquidationTypeFilterSectionModel.IsLiquidation && !filterModel.CashTransactionLiquidationTypeFilterSectionModel.IsCashTransaction)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneLiquidationType);
            }

            // The base check runs only after both cash-specific checks pass.
            return base.CheckFilter(filterModel);
        }

        protected override void SetDocumentAgendaFilterModel(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // Home-currency totals are set on every call, whatever currency is chosen.
            SetHomeCurrencyPropertiesToSummary(summaryResultModel);

            // Foreign totals are filled only when a currency is chosen and it differs from the
            // session's home currency. A null CurrencyGuid, or the home currency's Guid, takes the
            // else branch, which clears only ForeignCurrency.
            if (CashTransactionPaymentFilterSectionViewModel.Filter.CurrencyGuid != null 
                && CashTransactionPaymentFilterSectionViewModel.Filter.CurrencyGuid != App.Session.HomeCurrency.Guid)
            {
                SetForeignCurrencyPropertiesToSummary(summaryResultModel);
            }
            else
            {
                DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignCurrency = null;
            }
        }

        protected override void SetHomeCurrencyPropertiesToSummary(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // Rows are split by comparing DocumentType with the integer values of
            // TransactionTypeEnum. A row whose type is neither Receipt nor Issue adds to none of
            // these four totals.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountReceipt = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Receipt).Sum(x => x.TotalPrice);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVatReceipt = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Receipt).Sum(x => x.TotalVat);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountIssue = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Issue).Sum(x => x.TotalPrice);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVatIssue = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Issue).Sum(x => x.TotalVat);

            // The net totals subtract issues from receipts. For example, receipts of 1500 and
            // issues of 400 give a TotalPrice of 1100, and the VAT net follows the same pattern.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalPrice = DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountReceipt - DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountIssue;
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVat = DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVatReceipt - DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVatIssue;
        }

        protected override void SetForeignCurrencyPropertiesToSummary(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // The summary's currency is looked up in the session currencies by the Guid stored on
            // the payment filter.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignCurrency = App.Session.Currencies.Find(x => x.Guid == CashTransactionPaymentFilterSectionViewModel.Filter.CurrencyGuid);
            // As with the home-currency totals, these grand totals subtract issues from receipts.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalPrice = summaryResultModel.Sum(x => x.DocumentType == (int)TransactionTypeEnum.Issue ? -x.TotalPriceInForeignCurrency : x.TotalPriceInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalVat = summaryResultModel.Sum(x => x.DocumentType == (int)TransactionTypeEnum.Issue ? -x.TotalPriceVatInForeignCurrency : x.TotalPriceVatInForeignCurrency);

            // The per-type foreign totals keep both sides positive. For example, a 200 receipt and
            // a 50 issue give ForeignTotalPrice 150, ForeignTotalAmountReceipt 200 and
            // ForeignTotalAmountIssue 50.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalAmountReceipt = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Receipt).Sum(x => x.TotalPriceInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalVatReceipt = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Receipt).Sum(x => x.TotalPriceVatInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalAmountIssue = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Issue).Sum(x => x.TotalPriceInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalVatIssue = summaryResultModel.Where(i => i.DocumentType == (int)TransactionTypeEnum.Issue).Sum(x => x.TotalPriceVatInForeignCurrency);
        }

        protected List<CashRegister> GetCashRegisters()
        {
            // The session registers are copied into a new list, so inserting the placeholder does
            // not change the session's own collection.
            var cashRegisters = new List<CashRegister>(App.Session.CashRegisters);
            // The placeholder has Guid.Empty and the "not selected" name. Inserting it at index 0
            // makes it the entry that reload picks with FirstOrDefault.
            var notSelectedRegister = new CashRegister() { Guid = Guid.Empty, Name = SharedStrings.NotSelected };
            cashRegisters.Insert(0, notSelectedRegister);
            return cashRegisters;
        }

        protected override string GetBusinessPartnerSearchedTextFilterTitle()
        {
            // This supplies the company title for the business partner search section that the
            // base class builds.
            return SharedStrings.BPCompany;
        }
    }
}
