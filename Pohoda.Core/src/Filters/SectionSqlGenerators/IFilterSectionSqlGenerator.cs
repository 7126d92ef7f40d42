/*
 * Declares an SQL generator for one filter section type: it takes generator parameters and returns
 * a section result object.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public interface IFilterSectionSqlGenerator<TFilterSectionModel>
        where TFilterSectionModel : IFilterSectionModel
    {
        IFilterSectionSqlGeneratorResult GenerateSql(IFilterSectionSqlGeneratorParams filterSqlGeneratorParams);
    }
}
