/*
 * Class attribute carrying a field identifier, readable as text or, through ToAsciiBytes, as
 * bytes.
 */
using Velsara.Terminals.Extensions;
using System;

namespace Velsara.Terminals.Utils
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class FieldIdAttribute : Attribute
    {
        internal string FieldId { get; }

        /// <summary>
        /// Converts again on every read; nothing is cached.
        /// </summary>
        internal byte[] RawFieldId
        {
            get { return this.FieldId.ToAsciiBytes(); }
        }

        public FieldIdAttribute(string fieldId)
        {
            this.FieldId = fieldId;
        }
    }
}
