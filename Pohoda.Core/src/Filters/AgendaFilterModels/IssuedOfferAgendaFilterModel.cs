/*
 * Filters the issued-offer agenda by adding an offer-status section to the document filter. A
 * non-default offer status alone is enough to make the filter UserSpecified.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class IssuedOfferAgendaFilterModel : DocumentAgendaFilterModel
    {
        public IssuedOfferStatusFilterSectionModel IssuedOfferStatusFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && IssuedOfferStatusFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && IssuedOfferStatusFilterSectionModel.IsEmpty();
        }
    }
}
