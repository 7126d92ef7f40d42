/*
 * Abstract base for filter component factories. The new() constraint requires each component type
 * to have a public parameterless constructor.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModelFactories.ComponentFactories
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class ComponentFactoryBase<TComponent> : IComponentFactory<TComponent> where TComponent : IFilterComponent, new()
    {
        public abstract TComponent CreateDefault();
    }
}
