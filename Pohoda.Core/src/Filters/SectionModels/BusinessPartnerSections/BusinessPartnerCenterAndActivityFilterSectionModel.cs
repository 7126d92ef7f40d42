/*
 * Business partner center and activity section with no behavior beyond its base.
 */
namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerCenterAndActivityFilterSectionModel : CenterAndActivityFilterSectionModelBase
    {
    }
}
