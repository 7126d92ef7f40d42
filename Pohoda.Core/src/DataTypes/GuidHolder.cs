/*
 * Holds a single Guid value in a reference type.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class GuidHolder
    {
        public Guid Guid { get; set; }
    }
}
