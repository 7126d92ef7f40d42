/*
 * Concrete other-options section for registration-number filtering that adds nothing to its base.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class OtherOptionsForRegistrationNumberFilterSectionModel : OtherOptionsFilterSectionModelBase
    {
    }
}
