/*
 * Sets up the received-order filter screen on top of the shared document filter. It adds an
 * order-date range section and an order-status section, lists all sections in a fixed order, and
 * rejects a filter with no order status ticked. InitializeFilterViewModel must run before
 * CreateFilters, because the list is built from the section properties that initialization sets.
 * ReloadFilterSectionViewModelFilterStates rebinds those sections whenever FilterModel holds new
 * section models.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class ReceivedOrderAgendaFilterViewModel : DocumentAgendaFilterViewModel<ReceivedOrderAgendaFilterModel, ReceivedOrder, DocumentFilterSummaryModel>
    {
        public DateFromToFilterSectionViewModel OrderDateFromToFilterSectionViewModel { get; set; }

        public OrderStatusFilterSectionViewModel OrderStatusFilterSectionViewModel { get; set; }

        /// <summary>
        /// The inherited issued-date section appears under the entry-date title for this agenda.
        /// </summary>
        protected override string GetIssuedDateFromToFilterSectionTitle()
        {
            return SharedStrings.EntryDate;
        }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            OrderDateFromToFilterSectionViewModel = new DateFromToFilterSectionViewModel
            {
                Filter = FilterModel.OrderDateFromToFilterSectionModel,
                FilterTitle = SharedStrings.OrderDateFromTo
            };
            OrderStatusFilterSectionViewModel = new OrderStatusFilterSectionViewModel
            {
                Filter = FilterModel.OrderStatusFilterSectionModel,
                FilterTitle = SharedStrings.OrderStatus,
                PaymentTypeComponent = new PaymentTypeComponent { Filter = FilterModel.OrderStatusFilterSectionModel, PaymentTypes = GetPaymentTypes() }
            };
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            // Each Add appends to the base list, so the order of these calls is the order of the
            // sections after whatever the base supplied.
            var filters = base.CreateFilters();

            filters.Add(IssuedDateFromToFilterSectionViewModel);
            filters.Add(OrderDateFromToFilterSectionViewModel);
            filters.Add(AmountFromToFilterSectionViewModel);
            filters.Add(OrderStatusFilterSectionViewModel);
            filters.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            filters.Add(TextFromToFilterSectionViewModel);
            filters.Add(DocumentCenterAndActivityFilterSectionViewModel);
            filters.Add(SynchronizationStatusFilterSectionViewModel);
            filters.Add(DocumentFilterSummaryViewModel);

            return filters;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // The section view models keep the section models they were given, so they must be
            // pointed at FilterModel's current ones again.
            OrderDateFromToFilterSectionViewModel.Filter = FilterModel.OrderDateFromToFilterSectionModel;
            OrderStatusFilterSectionViewModel.Filter = FilterModel.OrderStatusFilterSectionModel;
            // A new component is built rather than updated, so its Filter points at the current
            // status model and the payment types are fetched again.
            OrderStatusFilterSectionViewModel.PaymentTypeComponent = new PaymentTypeComponent { Filter = FilterModel.OrderStatusFilterSectionModel, PaymentTypes = GetPaymentTypes() };
        }

        protected override CommonOperationResult CheckFilter(ReceivedOrderAgendaFilterModel filterModel)
        {
            // With all five status flags off the filter would match no order status. One ticked
            // flag, for example only ShowPermanentOrder, is enough to move on to the base checks.
            if (!filterModel.OrderStatusFilterSectionModel.ShowFinished &&
                !filterModel.OrderStatusFilterSectionModel.ShowPartiallyFinished &&
                !filterModel.OrderStatusFilterSectionModel.ShowPermanentOrder &&
                !filterModel.OrderStatusFilterSectionModel.ShowUnfinished &&
                !filterModel.OrderStatusFilterSectionModel.ShowUnfinishedAfterEndDate)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneOrderStatus);
            }

            return base.CheckFilter(filterModel);
        }
    }
}
