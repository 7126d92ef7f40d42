using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params
{
    /// <summary>
    /// Params of the registration number agendas' filter sections, with the item template table
    /// that their sections join.
    /// </summary>
    public interface IRegistrationNumberTransferSectionSqlGeneratorParams : IFilterSectionSqlGeneratorParams
    {
        FilterQueryTableInfo ItemTemplateTableInfo { get; set; }
    }
}
