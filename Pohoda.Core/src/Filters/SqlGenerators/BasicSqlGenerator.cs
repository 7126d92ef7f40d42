/*
 * Builds pieces of a WHERE clause, either as plain strings or as SqlFragment values that carry
 * their query parameters. The AND and OR combiners drop null operands, wrap each remaining operand
 * in parentheses, join them and pass the result through NullIfEmpty. The fragment overloads
 * collect the parameters of the same operands. The parameter helpers evaluate a lambda to get the
 * value and take the parameter name from the property the lambda reads, which gives names like
 * @prefix_Amount.
 */
using Velsara.Common.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pohoda.Core.Filters.SqlGenerators
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class BasicSqlGenerator
    {

        public const string OrOperator = " OR ";
        public const string AndOperator = " AND ";

        public SqlFragment CreateAndStatement(params SqlFragment[] andOperands)
        {
            return CreateAndStatement(andOperands.AsEnumerable());
        }
        
        public SqlFragment CreateAndStatement(IEnumerable<SqlFragment> andOperands)
        {
            // Materialized once, so the SQL text and the parameter list come from the same
            // non-null operands in the same order.
            var operands = andOperands.WhereNotNull().ToList();
            
            var sql = CreateAndStatement(operands.Select(o => o.Sql));
            var queryParams = operands.SelectMany(o => o.QueryParameters);

            return new SqlFragment(sql, queryParams);
        }
        
        public string CreateAndStatement(params string[] andOperands)
        {
            return CreateAndStatement(andOperands.AsEnumerable());
        }
        
        public string CreateAndStatement(IEnumerable<string> andOperands)
        {
            // Example: the operands "a = 1", null and "b = 2" give "(a = 1) AND (b = 2)". The
            // parentheses stop an OR inside one operand from binding across the AND.
            return andOperands.WhereNotNull().Select(o => "(" + o + ")").JoinStringsWith(AndOperator).NullIfEmpty();
        }



        public SqlFragment CreateOrStatement(params SqlFragment[] orOperands)
        {
            return CreateOrStatement(orOperands.AsEnumerable());
        }

        public SqlFragment CreateOrStatement(IEnumerable<SqlFragment> orOperands)
        {
            // Null fragments are dropped before both the SQL and the parameters are gathered, just
            // as in the AND form.
            var operands = orOperands.WhereNotNull().ToList();

            var sql = CreateOrStatement(operands.Select(o => o.Sql));
            var queryParams = operands.SelectMany(o => o.QueryParameters);

            return new SqlFragment(sql, queryParams);
        }
        
        public string CreateOrStatement(params string[] orOperands)
        {
            return CreateOrStatement(orOperands.AsEnumerable());
        }
        
        public string CreateOrStatement(IEnumerable<string> orOperands)
        {
            // Same shape as the AND form: "x" and "y" give "(x) OR (y)".
            return orOperands.WhereNotNull().Select(o => "(" + o + ")").JoinStringsWith(OrOperator).NullIfEmpty();
        }


        public string CreateColumnNameWithAliasSql(FilterQueryTableInfo tableInfo, string propertyName)
        {
            // Produces alias-qualified names such as t.Name. The property name is inserted exactly
            // as given, without quoting.
            return tableInfo.TableAlias + "." + propertyName;
        }


        public SqlQueryParameter<TValue> CreateSqlQueryParameter<TValue>(Expression<Func<TValue>> valueExpr, string queryParameterPrefix, string queryParameterName = null)
        {
            // An explicit name wins. Otherwise the name comes from the lambda's member, so () =>
            // filter.Amount with the prefix Inv gives @Inv_Amount.
            var paramNameSuffix = queryParameterName ?? GetQueryParamNameSuffix(valueExpr);
            // Compiling and invoking the expression reads the value at the time of this call, not
            // when the query later runs.
            var queryParamValue = valueExpr.Compile().Invoke();
            return new SqlQueryParameter<TValue>("@" + queryParameterPrefix + "_" + paramNameSuffix, queryParamValue);
        }


        public string GetQueryParamNameSuffix<TValue>(Expression<Func<TValue>> selector)
        {
            var lambdaBody = selector.Body;
            // Removes a Convert wrapper, which appears when the member's type differs from TValue,
            // for example an int read as object.
            if (lambdaBody is UnaryExpression { NodeType: ExpressionType.Convert } unaryExpr)
            {
                lambdaBody = unaryExpr.Operand;
            }

            // Anything other than a member read, such as a method call or a constant, throws. This
            // check is reached only when no name was passed in.
            if (lambdaBody.NodeType != ExpressionType.MemberAccess)
            {
                throw new InvalidOperationException("When query parameter name not specified, lambda expression must contain only property getter!");
            }

            var member = (MemberExpression) lambdaBody;

            // Handle Nullable Understandable Name
            var innerProperty = member.Expression;
            // For a .Value read on a Nullable member, the outer member is used, so () =>
            // f.Date.Value yields Date rather than Value.
            if (innerProperty.NodeType == ExpressionType.MemberAccess
                && Nullable.GetUnderlyingType(innerProperty.Type) != null && member.Member.Name == "Value")
            {
                member = (MemberExpression)innerProperty;
            }

            return member.Member.Name;
        }

    }
}
