// Stand-in for ServiceStack.Interfaces' DataAnnotations.ForeignKeyAttribute (not served): a marker
// naming the type a property refers to; nothing reads it here.
using System;

namespace ServiceStack.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
