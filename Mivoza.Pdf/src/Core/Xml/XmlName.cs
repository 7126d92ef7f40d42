using System;

namespace Mivoza.Pdf.Core.Xml
{
    /// <summary>
    /// Qualified XML name ("prefix:local"); two names are equal when their text is.
    /// </summary>
    internal class XmlName : IComparable<XmlName>
    {
        internal XmlName(string value)
        {
            Value = value ?? "";
        }

        internal string Value { get; private set; }

        /// <summary>
        /// The part after the prefix ("li" of "rdf:li").
        /// </summary>
        internal string LocalName
        {
            get
            {
                int colon = Value.IndexOf(':');
                return colon < 0 ? Value : Value.Substring(colon + 1);
            }
        }

        /// <summary>
        /// The prefix ("rdf" of "rdf:li"), or "" when there is none.
        /// </summary>
        internal string Prefix
        {
            get
            {
                int colon = Value.IndexOf(':');
                return colon < 0 ? "" : Value.Substring(0, colon);
            }
        }

        internal bool StartsWith(string text)
        {
            return Value.StartsWith(text, StringComparison.Ordinal);
        }

        public int CompareTo(XmlName other)
        {
            return other == null ? 1 : string.CompareOrdinal(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            XmlName other = obj as XmlName;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
