/*
 * Sets up the sale-voucher filter screen on top of the shared document filter, adding payment,
 * voucher-type and Ekasa-status sections bound to parts of FilterModel. InitializeFilterViewModel
 * creates these sections, and CreateFilters lists them among the inherited ones. The Ekasa section
 * is listed only when the fiscal module is supported. CheckFilter refuses a filter that selects no
 * voucher type or no Ekasa status, and the summary override splits the home-currency totals by
 * document type.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Pohoda.Core.Util;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class SaleVoucherAgendaFilterViewModel : DocumentAgendaFilterViewModel<SaleVoucherAgendaFilterModel, SaleVoucher, SaleVoucherFilterSummaryModel>
    {
        public SaleVoucherPaymentFilterSectionViewModel SaleVoucherPaymentFilterSectionViewModel { get; set; }

        public SaleVoucherTypeFilterSectionViewModel SaleVoucherTypeFilterSectionViewModel { get; set; }

        public EkasaStatusFilterSectionViewModel EkasaStatusFilterSectionViewModel { get; set; }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var filters = base.CreateFilters();

            // The order of these Add calls is the order of the sections appended after the base
            // list.
            filters.Add(IssuedDateFromToFilterSectionViewModel);
            filters.Add(SaleVoucherPaymentFilterSectionViewModel);
            filters.Add(SaleVoucherTypeFilterSectionViewModel);
            filters.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            filters.Add(TextFromToFilterSectionViewModel);
            // The Ekasa section is always created in InitializeFilterViewModel but is listed only
            // when AppFeatureDetection.IsFiscalModuleSupported is true.
            if (AppFeatureDetection.IsFiscalModuleSupported)
            {
                filters.Add(EkasaStatusFilterSectionViewModel);
            }
            filters.Add(DocumentCenterAndActivityFilterSectionViewModel);
            filters.Add(SynchronizationStatusFilterSectionViewModel);
            filters.Add(DocumentFilterSummaryViewModel);

            return filters;
        }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            SaleVoucherTypeFilterSectionViewModel = new SaleVoucherTypeFilterSectionViewModel
            {
                Filter = FilterModel.SaleVoucherTypeFilterSectionModel,
                FilterTitle = SharedStrings.FilterDocumentType,
            };
            SaleVoucherPaymentFilterSectionViewModel = new SaleVoucherPaymentFilterSectionViewModel
            {
                Filter = FilterModel.SaleVoucherPaymentFilterSectionModel,
                FilterTitle = SharedStrings.LQAmount,
                PaymentTypeComponent = new PaymentTypeComponent { Filter = FilterModel.SaleVoucherPaymentFilterSectionModel, PaymentTypes = GetPaymentTypes() },
            };
            EkasaStatusFilterSectionViewModel = new EkasaStatusFilterSectionViewModel
            {
                Filter = FilterModel.EkasaStatusFilterSectionModel,
                FilterTitle = SharedStrings.EkasaDocumentTabTitle,
            };
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            SaleVoucherTypeFilterSectionViewModel.Filter = FilterModel.SaleVoucherTypeFilterSectionModel;
            SaleVoucherPaymentFilterSectionViewModel.Filter = FilterModel.SaleVoucherPaymentFilterSectionModel;
            // The component is rebuilt so it points at the current payment model and reloads the
            // payment types.
            SaleVoucherPaymentFilterSectionViewModel.PaymentTypeComponent = new PaymentTypeComponent { Filter = FilterModel.SaleVoucherPaymentFilterSectionModel, PaymentTypes = GetPaymentTypes() };
            EkasaStatusFilterSectionViewModel.Filter = FilterModel.EkasaStatusFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(SaleVoucherAgendaFilterModel filterModel)
        {
            // With all seven type flags off nothing could match; any single flag set passes this
            // check.
            if (!filterModel.SaleVoucherTypeFilterSectionModel.IsSaleVoucher
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsDeposit
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsWithdrawal
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsRefundingDocument
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsRefundingDocumentWithoutBinding
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsRefundedDocument
                && !filterModel.SaleVoucherTypeFilterSectionModel.IsPartiallyRefundedDocument)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneDocumentType);
            }

            // This check does not consult IsFiscalModuleSupported, so it applies to the model's
            // Ekasa flags even when the section is not listed.
            if (!filterModel.EkasaStatusFilterSectionModel.ShowNotPrinted
                && !filterModel.EkasaStatusFilterSectionModel.ShowPrinted
                && !filterModel.EkasaStatusFilterSectionModel.ShowError)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneEkasaStatus);
            }

            return base.CheckFilter(filterModel);
        }

        protected override void SetHomeCurrencyPropertiesToSummary(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // Each total filters the rows in its own pass. Rows with DocumentType 1 give
            // TotalPrice and TotalVat, type 3 rows give TotalAmountWithdrawal, type 2 rows give
            // TotalAmountDeposit, and rows of any other type are left out. For example, rows (1,
            // price 100, VAT 21), (1, 50, 10.5) and (2, 30) give TotalPrice 150, TotalVat 31.5,
            // TotalAmountDeposit 30 and TotalAmountWithdrawal 0, since Sum over no rows is 0.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalPrice = summaryResultModel.Where(i => i.DocumentType == 1).Sum(x => x.TotalPrice);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVat = summaryResultModel.Where(i => i.DocumentType == 1).Sum(x => x.TotalVat);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountWithdrawal = summaryResultModel.Where(i => i.DocumentType == 3).Sum(x => x.TotalPrice);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalAmountDeposit = summaryResultModel.Where(i => i.DocumentType == 2).Sum(x => x.TotalPrice);
        }
    }
}
