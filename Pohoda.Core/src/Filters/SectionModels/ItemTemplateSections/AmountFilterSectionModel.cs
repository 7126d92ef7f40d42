namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    /// <summary>
    /// Same behaviour as AmountFilterSectionModelBase; only the type differs.
    /// </summary>
    public class AmountFilterSectionModel : AmountFilterSectionModelBase
    {
    }
}
