/*
 * Creates default filter components through a covariant factory contract; components need a public
 * parameterless constructor.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionModelFactories.ComponentFactories
{
    public interface IComponentFactory<out TComponent>
        where TComponent : IFilterComponent, new()
    {
        TComponent CreateDefault();
    }
}
