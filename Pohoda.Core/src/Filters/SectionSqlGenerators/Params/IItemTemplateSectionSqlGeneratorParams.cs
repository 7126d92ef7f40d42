namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    /// <summary>
    /// Params of the item template agenda's filter sections.
    /// </summary>
    public interface IItemTemplateSectionSqlGeneratorParams : IFilterSectionSqlGeneratorParams
    {
    }
}
