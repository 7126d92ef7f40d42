/*
 * Compares two objects of type T property by property. A builder either lists the only properties
 * to compare, or lists properties to skip among all public instance properties. The first Include
 * or Exclude call fixes the mode for that instance, and mixing the two throws ArgumentException.
 * Equals then reads each selected property by reflection and compares the values with
 * object.Equals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Velsara.Common.Util
{
    public class EntityComparator<T>
    {
        private readonly HashSet<PropertyInfo> properties = new HashSet<PropertyInfo>();
        /// <summary>
        /// Null until the first Include or Exclude call, then true in include mode and false in
        /// exclude mode.
        /// </summary>
        private bool? isIncludingPropertiesMode;

        public static EntityComparator<T> Create()
        {
            return new EntityComparator<T>();
        }

        public EntityComparator<T> IncludeProperty<TValue>(Expression<Func<T, TValue>> selector)
        {
            if (isIncludingPropertiesMode == false)
            {
                throw new ArgumentException("Cannot both include and exclude properties.");
            }

            isIncludingPropertiesMode = true;

            PropertyInfo property = ReflectionHelper.GetProperty(selector);
            this.properties.Add(property);
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public EntityComparator<T> ExcludeProperty<TValue>(Expression<Func<T, TValue>> selector)
        {
            if (isIncludingPropertiesMode == true)
            {
                throw new ArgumentException("Cannot both include and exclude properties.");
            }

            isIncludingPropertiesMode = false;

            PropertyInfo property = ReflectionHelper.GetProperty(selector);
            this.properties.Add(property);
            return this;
        }

        /// <summary>
        /// first and second must be non-null, because reflection reads instance properties from
        /// them. Values are boxed and compared with object.Equals, so two nulls count as equal.
        /// </summary>
        public bool Equals(T first, T second)
        {
            return GetComparedProperties()
                .All(p => Equals(p.GetValue(first), p.GetValue(second)));
        }

        private IEnumerable<PropertyInfo> GetComparedProperties()
        {
            // With no mode set, or in exclude mode, all public instance properties except the
            // listed ones are compared. In include mode only the listed ones are compared, and
            // that list always has at least one entry.
            return !isIncludingPropertiesMode.HasValue || !isIncludingPropertiesMode.Value
                ? typeof(T).GetRuntimeProperties()
                    .Where(p => !p.GetMethod.IsStatic && p.GetMethod.IsPublic)
                    .Where(p => !properties.Contains(p))
                : (IEnumerable<PropertyInfo>)properties;
        }
    }
}
