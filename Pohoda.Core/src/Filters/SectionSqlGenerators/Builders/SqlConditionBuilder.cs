/*
 * Builds parameterised SQL WHERE fragments through a fluent chain. The non-generic builder records
 * the table, column and operator. ValueAsExpr or ValueAsQueryParam then copies that setup into a
 * generic builder bound to one query parameter. A terminal Apply method renders column, operator
 * and parameter into a SqlFragment. Before rendering, Apply rewrites Equal on Guid values and
 * Contains on strings to LIKE, and it writes the result of a chain of value adjustors back into
 * the parameter. A range builder pairs two generic builders, one for each bound, and joins the
 * bounds that have values with AND.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MvvmCross;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SqlGenerators;
using Pohoda.Core.Services.Sql;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Builders
{
    /// <summary>
    /// SQL condition builder that allows you to create a condition eg `Table.Column LIKE '%x%'`
    /// </summary>
    public class SqlConditionBuilder
    {
        #region Constants

        public const string EqualOperator = "=";
        public const string GreaterThanOperator = ">";
        public const string GreaterThanOrEqualOperator = ">=";
        public const string LowerThanOperator = "<";
        public const string LowerThanOrEqualOperator = "<=";

        protected const string LikeOperator = "LIKE";
        protected const string ContainsOperator = "CONTAINS";

        #endregion

        #region Private Fields

        private BasicSqlGenerator basicSqlGenerator;

        private SqlStringEscapeService sqlStringEscapeService;

        #endregion

        /// <summary>
        /// Resolves the generator from the MvvmCross IoC container on first use and caches it in
        /// the field, so creating a builder does not touch the container.
        /// </summary>
        protected BasicSqlGenerator BasicSqlGenerator => basicSqlGenerator
                                                         ?? (basicSqlGenerator = Mvx.IoCProvider
                                                             .Resolve<BasicSqlGenerator>());

        protected string QueryParameterPrefix { get; set; }

        protected FilterQueryTableInfo TableInfo { get; set; }

        protected string PropertyName { get; set; }

        protected string SqlOperator { get; set; }

        /// <summary>
        /// Resolved and cached the same way as BasicSqlGenerator. It is used for percent escaping
        /// and for the matching escape clause appended to the condition.
        /// </summary>
        public SqlStringEscapeService SqlStringEscapeService => sqlStringEscapeService
                                                                ?? (sqlStringEscapeService = Mvx.IoCProvider
                                                                    .Resolve<SqlStringEscapeService>());

        /// <summary>
        /// Only the prefix is set here. Column and one operator method must be called before
        /// ValueAsExpr or ValueAsQueryParam. If no operator was set, CreateCondition throws when
        /// the generic builder is applied.
        /// </summary>
        public SqlConditionBuilder(string queryParameterPrefix)
        {
            QueryParameterPrefix = queryParameterPrefix;
        }

        /// <summary>
        /// Every setup method returns this so that calls chain. Calling an operator method again
        /// overwrites SqlOperator, so the last one wins.
        /// </summary>
        public SqlConditionBuilder Column(FilterQueryTableInfo tableInfoParam, string propertyNameParam)
        {
            TableInfo = tableInfoParam;
            PropertyName = propertyNameParam;
            return this;
        }

        public SqlConditionBuilder Equal()
        {
            SqlOperator = EqualOperator;
            return this;
        }

        public SqlConditionBuilder GreaterThan()
        {
            SqlOperator = GreaterThanOperator;
            return this;
        }

        public SqlConditionBuilder GreaterThanOrEqual()
        {
            SqlOperator = GreaterThanOrEqualOperator;
            return this;
        }


        public SqlConditionBuilder LowerThan()
        {
            SqlOperator = LowerThanOperator;
            return this;
        }

        public SqlConditionBuilder LowerThanOrEqual()
        {
            SqlOperator = LowerThanOrEqualOperator;
            return this;
        }

        public SqlConditionBuilder Like()
        {
            SqlOperator = LikeOperator;
            return this;
        }

        public SqlConditionBuilder Contains()
        {
            SqlOperator = ContainsOperator;
            return this;
        }

        /// <summary>
        /// Needs only Column to have been called. It renders the aliased column name twice and
        /// binds no query parameter, so the fragment carries only SQL text.
        /// </summary>
        public SqlFragment IsNullOrEmpty()
        {
            var result = BasicSqlGenerator.CreateColumnNameWithAliasSql(TableInfo, PropertyName);
            return new SqlFragment($"{result} IS NULL OR {result} = ''");
        }

        public SqlFragment IsNotNullOrEmpty()
        {
            var result = BasicSqlGenerator.CreateColumnNameWithAliasSql(TableInfo, PropertyName);
            return new SqlFragment($"{result} IS NOT NULL AND {result} != ''");
        }

        /// <summary>
        /// Copies the prefix, table, column and current operator into a new generic builder, so
        /// later changes to this builder do not affect it. The expression becomes a query parameter
        /// under the given name, or under a name chosen by BasicSqlGenerator when the name is null.
        /// </summary>
        public SqlConditionBuilder<TValue> ValueAsExpr<TValue>(Expression<Func<TValue>> valueExprParam,
            string queryParameterName = null)
        {
            return new SqlConditionBuilder<TValue>(QueryParameterPrefix, TableInfo, PropertyName, SqlOperator,
                queryParameterName, valueExprParam);
        }

        /// <summary>
        /// Takes the same snapshot as ValueAsExpr but reuses an existing parameter object. Apply
        /// later writes the adjusted value into that shared object's Value.
        /// </summary>
        public SqlConditionBuilder<TValue> ValueAsQueryParam<TValue>(SqlQueryParameter<TValue> queryParam)
        {
            return new SqlConditionBuilder<TValue>(QueryParameterPrefix, TableInfo, PropertyName, SqlOperator,
                queryParam);
        }
    }

    /// <summary>
    /// SQL condition builder that allows you to create a condition eg `Table.Column LIKE '%x%'`
    /// </summary>
    public class SqlConditionBuilder<TValue> : SqlConditionBuilder
    {
        /// <summary>
        /// The single parameter this condition binds. GetValue, the adjustors, the escape handling
        /// and CreateCondition all read or write it.
        /// </summary>
        private SqlQueryParameter<TValue> queryParam;

        public SqlConditionBuilder(string queryParameterPrefix, FilterQueryTableInfo tableInfo, string propertyName,
            string sqlOperator, SqlQueryParameter<TValue> queryParameter) : this(queryParameterPrefix, tableInfo,
            propertyName, sqlOperator)
        {
            queryParam = queryParameter;
        }

        public SqlConditionBuilder(string queryParameterPrefix, FilterQueryTableInfo tableInfo, string propertyName,
            string sqlOperator, string queryParameterName, Expression<Func<TValue>> valueExpr) : this(
            queryParameterPrefix, tableInfo, propertyName, sqlOperator)
        {
            // The chained constructor has already set TableInfo, PropertyName and SqlOperator. The
            // first access to BasicSqlGenerator here also resolves it from the container.
            queryParam = BasicSqlGenerator.CreateSqlQueryParameter(valueExpr, QueryParameterPrefix, queryParameterName);
        }

        #region Constructors

        public SqlConditionBuilder(string queryParameterPrefix, FilterQueryTableInfo tableInfo, string propertyName,
            string sqlOperator) : base(queryParameterPrefix)
        {
            TableInfo = tableInfo;
            PropertyName = propertyName;
            SqlOperator = sqlOperator;
        }

        #endregion

        /// <summary>
        /// Starts as the identity. AddValueAdjustor wraps it so that adjustors run in the order
        /// they were added: adding a trim and then an upper-case step yields upper(trim(v)).
        /// </summary>
        private Func<TValue, TValue> valueAdjustor = value => value;

        public SqlConditionBuilder<TValue> UseValueAdjustor(Func<TValue, TValue> func)
        {
            AddValueAdjustor(func);
            return this;
        }

        #region Terminal Operations

        /// <summary>
        /// Returns null, meaning no condition, unless the parameter value equals the given one. For
        /// example, ValueAsExpr(() =&gt; flag).ApplyIfValueIs(true) yields a fragment only when
        /// flag is true. The comparison uses the value before any adjustor runs.
        /// </summary>
        public SqlFragment ApplyIfValueIs(TValue value)
        {
            if (!GetValue().Equals(value))
            {
                return null;
            }

            return Apply();
        }

        /// <summary>
        /// For a Nullable type with no value, "is null" is true, so an unset DateTime? produces no
        /// fragment. The check also sees the value before adjustors run.
        /// </summary>
        public SqlFragment ApplyIfValueNotNull()
        {
            if (GetValue() is null)
            {
                return null;
            }

            return Apply();
        }

        /// <summary>
        /// Like <see cref="ApplyIfValueNotNull"/>, and also leaves out an empty string or an empty
        /// Guid.
        /// </summary>
        public SqlFragment ApplyIfValueNotNullOrEmpty()
        {
            var value = GetValue();
            if (value is null || (value is string text && text.Length == 0) || (value is Guid guid && guid == Guid.Empty))
            {
                return null;
            }

            return Apply();
        }

        public SqlFragment Apply()
        {
            // Order matters here. Validation rejects Contains on non-string types before
            // ProcessConfiguration rewrites Contains to LIKE, and that rewrite must happen before
            // CreateCondition renders the operator.
            EnsureConfigurationValid();
            ProcessConfiguration();

            // The adjusted value replaces the parameter's own value, so the returned fragment
            // carries it. With Contains and "ab", the parameter becomes "%ab%".
            queryParam.Value = valueAdjustor(queryParam.Value);

            return new SqlFragment(CreateCondition(
                SqlOperator, BasicSqlGenerator.CreateColumnNameWithAliasSql(TableInfo, PropertyName), queryParam
            ), queryParam);
        }

        #endregion

        #region Private Methods

        private TValue GetValue()
        {
            return queryParam.Value;
        }

        private void EnsureConfigurationValid()
        {
            // Contains with any other type, e.g. int, throws ArgumentException here.
            if (SqlOperator == ContainsOperator && typeof(TValue) != typeof(string))
            {
                throw new ArgumentException(
                    $"{ContainsOperator} operator can be used only with string value.");
            }
        }

        /// <summary>
        /// Equal on Guid or Guid? is rendered as LIKE. Contains on a string becomes LIKE plus a
        /// percent-wrapping adjustor. That adjustor is added after any user adjustors, so it runs
        /// last.
        /// </summary>
        private void ProcessConfiguration()
        {
            if (SqlOperator == EqualOperator)
            {
                if (typeof(Guid).IsAssignableFrom(typeof(TValue))
                    || typeof(Guid?).IsAssignableFrom(typeof(TValue)))
                {
                    SqlOperator = LikeOperator;
                }
            }

            if (SqlOperator == ContainsOperator && typeof(TValue) == typeof(string))
            {
                SqlOperator = LikeOperator;
                (this as SqlConditionBuilder<string>)?.AddValueAdjustor(SurroundValueWithPercent);
            }
        }

        /// <summary>
        /// Captures the current chain in a local before replacing the field. A lambda that read the
        /// field itself would call the new adjustor again and recurse.
        /// </summary>
        private void AddValueAdjustor(Func<TValue, TValue> adjustor)
        {
            var originalAdjustor = valueAdjustor;
            valueAdjustor = v => adjustor(originalAdjustor(v));
        }

        /// <summary>
        /// IsAlreadyModifiedForLike on the parameter stops double wrapping when the same parameter
        /// object goes through Apply again, so "%ab%" does not become "%%ab%%". A value that
        /// already contains % is escaped first, which also records the escape character for
        /// CreateCondition.
        /// </summary>
        private string SurroundValueWithPercent(string v)
        {
            if (queryParam.IsAlreadyModifiedForLike)
            {
                return v;
            }

            if (v.Contains('%'))
            {
                v = EscapePercentChar(v);
            }

            v = $"%{v}%";
            queryParam.IsAlreadyModifiedForLike = true;
            return v;
        }

        /// <summary>
        /// Renders the left operand, the operator and the parameter's string form. When an escape
        /// character was recorded, it also appends the escape clause from SqlStringEscapeService. A
        /// null operator means no operator method was called, and it throws.
        /// </summary>
        private string CreateCondition(string op, string leftOperand,
            SqlQueryParameter<TValue> rightOperandParameter)
        {
            if (op == null)
            {
                throw new ArgumentException("Operation not specified");
            }

            var escapeSql =
                !rightOperandParameter.EscapeChar.IsNullOrWhiteSpace()
                    ? SqlStringEscapeService.CreateEscapeSqlFragment(rightOperandParameter.EscapeChar)
                    : string.Empty;

            return $@"{leftOperand} {op} {rightOperandParameter}{escapeSql}";
        }

        /// <summary>
        /// Stores the escape character returned by the service on the parameter. CreateCondition
        /// relies on it to add the matching escape clause.
        /// </summary>
        public string EscapePercentChar(string text)
        {
            var escapeResult = SqlStringEscapeService.EscapePercentChar(text);
            queryParam.EscapeChar = escapeResult.cnt;
            return escapeResult.sqlString;
        }

        #endregion
    }

    /// <summary>
    /// Static extension class containing methods for SqlConditionBuilder.
    /// </summary>
    public static class SqlConditionBuilderExtensions
    {
        /// <summary>
        /// The end value passes through EndOfDay before it is bound. A null end stays null and
        /// yields no upper bound.
        /// </summary>
        public static SqlRangeConditionBuilder<DateTime?> InDateRange(this SqlConditionBuilder builder,
            Expression<Func<DateTime?>> rangeStartExpr, Expression<Func<DateTime?>> rangeEndExpr)
        {
            var rangeConditionBuilder =
                new SqlRangeConditionBuilder<DateTime?>(builder, rangeStartExpr, rangeEndExpr);
            rangeConditionBuilder.UseRangeEndValueAdjustor(dt => dt.HasValue ? dt.Value.EndOfDay() : default(DateTime?));
            return rangeConditionBuilder;
        }

        public static SqlRangeConditionBuilder<TValue> InRange<TValue>(this SqlConditionBuilder builder,
            Expression<Func<TValue>> rangeStartExpr, Expression<Func<TValue>> rangeEndExpr)
        {
            return new SqlRangeConditionBuilder<TValue>(builder, rangeStartExpr, rangeEndExpr);
        }
    }

    public class SqlRangeConditionBuilder<TValue>
    {
        private SqlConditionBuilder<TValue> rangeStartBuilder;
        private SqlConditionBuilder<TValue> rangeEndBuilder;

        private BasicSqlGenerator basicSqlGenerator;

        private BasicSqlGenerator BasicSqlGenerator => basicSqlGenerator
                                                       ?? (basicSqlGenerator = Mvx.IoCProvider
                                                           .Resolve<BasicSqlGenerator>());


        /// <summary>
        /// Collects the fragments for both bounds. Null entries are dropped when the SQL and the
        /// parameters are gathered.
        /// </summary>
        private List<SqlFragment> conditionResults = new List<SqlFragment>(2);

        /// <summary>
        /// The same original builder receives two operators in turn. This works because each
        /// ValueAsExpr copies the operator at that moment, so the start bound gets &gt;= and the
        /// end bound gets &lt;=.
        /// </summary>
        public SqlRangeConditionBuilder(SqlConditionBuilder originalBuilder, Expression<Func<TValue>> rangeStartExpr,
            Expression<Func<TValue>> rangeEndExpr)
        {
            rangeStartBuilder = originalBuilder
                .GreaterThanOrEqual().ValueAsExpr(rangeStartExpr);
            rangeEndBuilder = originalBuilder
                .LowerThanOrEqual().ValueAsExpr(rangeEndExpr);
        }

        public SqlRangeConditionBuilder<TValue> UseRangeStartValueAdjustor(Func<TValue, TValue> adjustor)
        {
            rangeStartBuilder.UseValueAdjustor(adjustor);
            return this;
        }

        public SqlRangeConditionBuilder<TValue> UseRangeEndValueAdjustor(Func<TValue, TValue> adjustor)
        {
            rangeEndBuilder.UseValueAdjustor(adjustor);
            return this;
        }

        /// <summary>
        /// Each bound is applied only when its value is non-null. A start alone yields column &gt;=
        /// start, while both bounds yield two conditions joined by AND. The parameters of the
        /// bounds that are present are merged into the one returned fragment.
        /// </summary>
        public SqlFragment Apply()
        {
            var rangeStartConditionResult = rangeStartBuilder.ApplyIfValueNotNull();
            var rangeEndConditionResult = rangeEndBuilder.ApplyIfValueNotNull();
            conditionResults.Add(rangeStartConditionResult);
            conditionResults.Add(rangeEndConditionResult);

            var sql = BasicSqlGenerator.CreateAndStatement(conditionResults.WhereNotNull()
                .Select(r => r.Sql));

            var queryParams = conditionResults.WhereNotNull()
                .SelectMany(cr => cr.QueryParameters);

            return new SqlFragment(sql, queryParams);
        }
    }
}
