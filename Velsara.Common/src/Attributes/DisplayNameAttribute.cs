using System;
using System.Reflection;

namespace Velsara.Common.Attributes
{
    /// <summary>
    /// A display name read from a strongly-typed resource class: the static string property named by the resource key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        private readonly string resourceKey;
        private readonly Type resourceType;

        public DisplayNameAttribute(string resourceKey, Type resourceType)
        {
            this.resourceKey = resourceKey;
            this.resourceType = resourceType;
        }

        public override string DisplayName
        {
            get
            {
                PropertyInfo property = resourceType.GetProperty(resourceKey, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                return property?.GetValue(null) as string ?? resourceKey;
            }
        }
    }
}
