/*
 * Identification number search section, default whenever SearchedText is null, empty or
 * whitespace.
 */
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerIdentificationNumberFilterSectionModel : SearchedTextFilterSectionModel
    {
        public override bool IsDefault()
        {
            return SearchedText.IsNullOrWhiteSpace();
        }
    }
}
