/*
 * Binds the document-type section model to the generic filter section base, adding no members.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel
        : FilterSectionViewModelBase<BusinessPartnerDocumentListDocumentTypeFilterSectionModel>
    {
    }
}
