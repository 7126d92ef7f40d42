namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    /// <summary>
    /// Parametry v sql dotazu, který je v agendě u uživatele zadán
    /// </summary>
    public interface ISqlQueryParameter
    {
        /// <summary>
        /// Parameter name as it appears in the generated SQL text.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Value bound to the named parameter; it is never inserted into the SQL text.
        /// </summary>
        object Value { get; }
    }
}
