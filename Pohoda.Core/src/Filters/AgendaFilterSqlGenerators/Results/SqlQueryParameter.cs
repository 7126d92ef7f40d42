/*
 * Named, typed query parameter; ToString returns only the name, so interpolating a parameter into
 * a string writes its name.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class SqlQueryParameter<TValue> : ISqlQueryParameter
    {
        /// <summary>
        /// This constructor leaves IsAlreadyModifiedForLike false and EscapeChar null.
        /// </summary>
        public SqlQueryParameter(string name, TValue value)
        {
            Name = name;
            Value = value;
        }

        public SqlQueryParameter(string name, TValue value, bool isAlreadyModifiedForLike)
        {
            Name = name;
            Value = value;
            IsAlreadyModifiedForLike = isAlreadyModifiedForLike;
        }

        public string Name { get; }

        /// <summary>
        /// Through the interface the value comes back as object, which boxes value types.
        /// </summary>
        object ISqlQueryParameter.Value => Value;

        public TValue Value { get; set; }

        public string EscapeChar { get; set; }

        public bool IsAlreadyModifiedForLike { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
