/*
 * Declares a data-free marker attribute that may be applied only to classes.
 */
using System;

namespace Pohoda.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UseClassNameAsEntityDescriptionForSyncKeysAttribute : Attribute
    {
    }
}
