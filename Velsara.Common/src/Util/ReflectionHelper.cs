using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Velsara.Common.Util
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Accepts only a direct member access such as x =&gt; x.Name, optionally wrapped in one
        /// Convert. Anything else throws InvalidOperationException.
        /// </summary>
        public static PropertyInfo GetProperty<T, TValue>(Expression<Func<T, TValue>> selector)
        {
            Expression body = selector.Body;

            if (body is UnaryExpression unaryExpression && unaryExpression.NodeType == ExpressionType.Convert)
            {
                // For MemberExpressions whose return type is a non-reference value type TValue such as int or double
                // lambda function expressions are implicitly converted to Convert(get_PropertyName())
                body = unaryExpression.Operand;
            }

            if (body.NodeType != ExpressionType.MemberAccess)
            {
                throw new InvalidOperationException("Lambda expression must contain only property getter!");
            }

            // A nested access such as x => x.A.B returns the property B.
            return (PropertyInfo)((MemberExpression)body).Member;
        }
    }
}
