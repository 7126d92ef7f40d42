namespace Pohoda.Core.Constants
{
    /// <summary>
    /// 200 keeps a safe margin below SQLite's limit of 999 variables.
    /// </summary>
    public static class SqlConstants
    {
        /// <summary>
        /// Max. pocet parametru v sql dotazu (SQLITE_MAX_VARIABLE_NUMBER je 999), posledni hodnota je v II25/bd/velsara.db.h
        /// https://sqlite.org/limits.html#max_variable_number
        /// ? ... aq2CountParameterMax uses ? to use query parameter as substring of another operator's query parameter. So we will keep 200 limit to ensure
        /// we never exceed 999 in final query.
        /// </summary>
        public const int QueryParameterMaxCount = 200;
    }
}
