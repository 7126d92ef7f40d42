/*
 * Binds the document payment-state section model to the generic filter section base, adding no
 * members.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel
        : FilterSectionViewModelBase<BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel>
    {
    }
}
