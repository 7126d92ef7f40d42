using System;

namespace Velsara.Common.Attributes
{
    /// <summary>
    /// Marks a property whose display texts come from a resource manager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayResourceManagerAttribute : Attribute
    {
    }
}
