/*
 * Pairs a Guid with a name; the parameterless constructor leaves Guid as Guid.Empty and Name as
 * null.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class GuidNameHolder
    {
        public GuidNameHolder()
        {
        }

        public GuidNameHolder(Guid guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}
