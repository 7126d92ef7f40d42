/*
 * Concrete amount-range section that takes all of its state and checks from
 * AmountFilterSectionModelBase unchanged.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class AmountForRegistrationNumberFilterSectionModel : AmountFilterSectionModelBase
    {
    }
}
