/*
 * Adds due-date and payment sections to the document filter and appends them to the inherited
 * checks. The advance, issued and received invoice filters build on these checks in turn.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class DocumentWithLiquidationAgendaFilterModel : DocumentAgendaFilterModel
    {
        public DueDateFromToFilterSectionModel DueDateFromToFilterSectionModel { get; set; }

        public PaymentFilterSectionModel PaymentFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
               && DueDateFromToFilterSectionModel.IsDefault()
               && PaymentFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && DueDateFromToFilterSectionModel.IsEmpty()
                && PaymentFilterSectionModel.IsEmpty();
        }
    }
}
