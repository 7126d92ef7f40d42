namespace Pohoda.Core.Filters.SectionModels
{
    /// <summary>
    /// A part of a filter section (e.g. a date range) that a component factory creates.
    /// </summary>
    public interface IFilterComponent
    {
    }
}
