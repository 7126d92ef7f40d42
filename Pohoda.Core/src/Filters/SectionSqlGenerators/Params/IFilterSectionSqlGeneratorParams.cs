/*
 * Base parameters that every filter section generator shares: the section model, the entity's
 * table info and CLR type, and a group-by flag.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;
using System;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    public interface IFilterSectionSqlGeneratorParams
    {
        IFilterSectionModel FilterSectionModel { get; set; }
        FilterQueryTableInfo EntityTableInfo { get; set; }
        Type EntityType { get; set; }

        bool IsGroupByEntityIdGenerated { get; set; }
    }
}
