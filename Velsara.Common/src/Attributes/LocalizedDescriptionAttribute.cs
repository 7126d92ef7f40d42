using System;
using System.ComponentModel;
using System.Reflection;

namespace Velsara.Common.Attributes
{
    /// <summary>
    /// A description read from a strongly-typed resource class: the static string property named by the resource key.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string resourceKey;
        private readonly Type resourceType;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            this.resourceKey = resourceKey;
            this.resourceType = resourceType;
        }

        public override string Description
        {
            get
            {
                PropertyInfo property = resourceType.GetProperty(resourceKey, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                return property?.GetValue(null) as string ?? resourceKey;
            }
        }
    }
}
