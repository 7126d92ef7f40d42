namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    /// <summary>
    /// The parts of one agenda filter query, gathered from its filter sections.
    /// </summary>
    public interface IAgendaFilterSqlGeneratorResult
    {
    }
}
