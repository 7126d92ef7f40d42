/*
 * Concrete other-options section that inherits everything from OtherOptionsFilterSectionModelBase
 * unchanged.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class OtherOptionsFilterSectionModel : OtherOptionsFilterSectionModelBase
    { 
    }
}
