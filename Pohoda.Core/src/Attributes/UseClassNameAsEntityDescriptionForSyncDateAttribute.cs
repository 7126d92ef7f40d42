/*
 * Marker attribute for classes that carries no data; only its presence matters.
 */
using System;

namespace Pohoda.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UseClassNameAsEntityDescriptionForSyncDateAttribute : Attribute
    {
        
    }
}
