/*
 * Creates default filter section models through a covariant factory contract; section types need a
 * public parameterless constructor.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    public interface IFilterSectionModelFactory<out TFilterSectionModel>
       where TFilterSectionModel : IFilterSectionModel, new()
    {
        TFilterSectionModel CreateDefault();
    }
}
