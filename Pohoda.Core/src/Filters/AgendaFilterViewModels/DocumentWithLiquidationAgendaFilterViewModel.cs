/*
 * Extends the document filter with due-date and payment-status sections for documents that carry
 * liquidations, and adds amounts still to be paid and overdue amounts to the summary. Every
 * override calls the base version and then adds its own part, so the shared sections, checks and
 * totals stay in place. The summary model type is fixed to
 * DocumentWithLiquidationFilterSummaryModel.
 */
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Pohoda.Core.Services;
using Velsara.Common.Util;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public abstract class DocumentWithLiquidationAgendaFilterViewModel<TDocumentWithLiquidationFilterModel, TDocument> : DocumentAgendaFilterViewModel<TDocumentWithLiquidationFilterModel, TDocument, DocumentWithLiquidationFilterSummaryModel>
        where TDocumentWithLiquidationFilterModel : DocumentWithLiquidationAgendaFilterModel, new()
        where TDocument : IDocumentWithLiquidations, new()
    {
        /// <summary>
        /// Datový model pro filtr splatnosti NZ/VZ
        /// </summary>
        public DateFromToFilterSectionViewModel DueDateFromToFilterViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr platebních metod
        /// </summary>
        public PaymentFilterSectionViewModel PaymentFilterViewModel { get; set; }
        /// <summary>
        /// Inicializuje <see cref="FilterViewModelBase{TFilterModel}.FilterModel"/>
        /// </summary>
        protected override async Task InitializeFilterViewModel()
        {
            // The shared sections and the summary view model are built first, then the two
            // liquidation sections.
            await base.InitializeFilterViewModel();

            DueDateFromToFilterViewModel = new DateFromToFilterSectionViewModel
            {
                FilterTitle = SharedStrings.DateDue,
                Filter = FilterModel.DueDateFromToFilterSectionModel
            };

            // The section and its payment-type component are given the same
            // PaymentFilterSectionModel, and the payment-type list starts with the "not selected"
            // entry.
            PaymentFilterViewModel = new PaymentFilterSectionViewModel
            {
                FilterTitle = SharedStrings.PaymentStatus,
                Filter = FilterModel.PaymentFilterSectionModel,
                PaymentTypeComponent = new PaymentTypeComponent
                {
                    Filter = FilterModel.PaymentFilterSectionModel,
                    PaymentTypes = GetPaymentTypes()
                }
            };
        }
        /// <summary>
        /// Zkotroluje filter
        /// </summary>
        /// <param name="filterModel">Filter model</param>
        /// <returns></returns>
        protected override CommonOperationResult CheckFilter(TDocumentWithLiquidationFilterModel filterModel)
        {
            // This runs before the base check, so when no payment status and no sync state is
            // ticked, the payment-status error is the one returned.
            if (!filterModel.PaymentFilterSectionModel.ShowUnpaid
                && !filterModel.PaymentFilterSectionModel.ShowOverdue
                && !filterModel.PaymentFilterSectionModel.ShowPaid)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOnePaymentStatus);
            }

            return base.CheckFilter(filterModel);
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            DueDateFromToFilterViewModel.Filter = FilterModel.DueDateFromToFilterSectionModel;
            PaymentFilterViewModel.Filter = FilterModel.PaymentFilterSectionModel;
            // The component is rebuilt rather than rebound, so the payment-type list is fetched
            // again and its Filter points at the current model.
            PaymentFilterViewModel.PaymentTypeComponent =
                            new PaymentTypeComponent
                            {
                                Filter = FilterModel.PaymentFilterSectionModel,
                                PaymentTypes = GetPaymentTypes()
                            };
        }

        protected override void SetHomeCurrencyPropertiesToSummary(System.Collections.Generic.IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            base.SetHomeCurrencyPropertiesToSummary(summaryResultModel);

            // To be paid is price minus paid, added up over all rows; for rows (price 1000, paid
            // 400) and (500, 500) it gives 600 + 0 = 600.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalToBePaid = summaryResultModel.Sum(x => x.TotalPrice - x.TotalPaid);
            // Overdue counts only rows whose IsPaid is zero and whose due date lies strictly
            // before today from IDateTimeService; a row due yesterday with price 1000 and paid 400
            // adds 600, while one due today adds nothing.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalOverdue = summaryResultModel.Where(x => x.IsPaid == decimal.Zero && x.DateDue < Mvx.IoCProvider.Resolve<IDateTimeService>().Today)
                                                                              .Sum(x => x.TotalPrice - x.TotalPaid);
        }

        protected override void SetForeignCurrencyPropertiesToSummary(System.Collections.Generic.IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            base.SetForeignCurrencyPropertiesToSummary(summaryResultModel);

            // The foreign figures use the same formulas and the same overdue filter as the home
            // ones, applied to the foreign-currency columns.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalToBePaid = summaryResultModel.Sum(x => x.TotalPriceInForeignCurrency - x.TotalPaidInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalOverdue = summaryResultModel.Where(x => x.IsPaid == decimal.Zero && x.DateDue < Mvx.IoCProvider.Resolve<IDateTimeService>().Today)
                                                                              .Sum(x => x.TotalPriceInForeignCurrency - x.TotalPaidInForeignCurrency);
        }
    }
}
