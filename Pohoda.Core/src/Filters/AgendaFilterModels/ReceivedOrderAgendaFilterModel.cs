/*
 * Received-order filter that adds order-status and order-date range sections to the document
 * filter.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class ReceivedOrderAgendaFilterModel : DocumentAgendaFilterModel
    {
        public OrderStatusFilterSectionModel OrderStatusFilterSectionModel { get; set; }

        public OrderDateFromToFilterSectionModel OrderDateFromToFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            // The date range is tested before the status section. With && this order affects only
            // which terms are evaluated, not the result.
            return base.IsDefault()
                && OrderDateFromToFilterSectionModel.IsDefault()
                && OrderStatusFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && OrderDateFromToFilterSectionModel.IsEmpty()
                && OrderStatusFilterSectionModel.IsEmpty();
        }
    }
}
