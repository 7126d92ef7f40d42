/*
 * Contract for factories that create a section's default model. Because the type parameter is
 * declared out, a factory for a derived section can also be used where a factory for its base
 * section is expected.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionModelFactories
{
    public interface IFilterSectionModelFactory<out TFilterSectionModel> where TFilterSectionModel : IFilterSectionModel
    {
        TFilterSectionModel CreateDefault();
    }

    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class FilterSectionModelFactoryBase<TFilterSectionModel> : IFilterSectionModelFactory<TFilterSectionModel> where TFilterSectionModel : IFilterSectionModel, new()
    {
        public abstract TFilterSectionModel CreateDefault();
    }
}
