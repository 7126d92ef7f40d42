/*
 * Formatting helpers that write dates and decimals in fixed XML text forms and add attributes to
 * an XElement, skipping null values and, for optional decimals, zero.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Velsara.Eet.Util.Extensions
{
    public static class XmlSerializationExtensions
    {
        public static string ToXmlString(this DateTimeOffset date)
        {
            // Writes the value's own clock time with its offset as +hh:mm and no fractional
            // seconds.
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        public static string ToUtcXmlString(this DateTimeOffset date)
        {
            // Converts to UTC first, so the literal Z suffix is correct; fractional seconds are
            // dropped.
            return date.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        public static string ToXmlString(this decimal value)
        {
            // Invariant culture keeps a dot separator and exactly two decimals with no grouping,
            // e.g. 3 gives "3.00" and 1234.5 gives "1234.50".
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public static void AddAttribute(this XElement element, XName name, Guid value)
        {
            element.Add(new XAttribute(name, value));
        }

        public static void AddAttribute(this XElement element, XName name, bool? value)
        {
            // A null value adds nothing rather than an empty attribute.
            if (value != null)
            {
                element.Add(new XAttribute(name, value.Value));
            }
        }

        public static void AddAttribute(this XElement element, XName name, bool value)
        {
            element.Add(new XAttribute(name, value));
        }

        public static void AddAttribute(this XElement element, XName name, int? value)
        {
            if (value != null)
            {
                element.Add(new XAttribute(name, value.Value));
            }
        }

        public static void AddAttribute(this XElement element, XName name, int value)
        {
            element.Add(new XAttribute(name, value));
        }

        public static void AddOptionalDecimalAttribute(this XElement element, XName name, decimal? value)
        {
            if (value != null)
            {
                AddOptionalDecimalAttribute(element, name, value.Value);
            }
        }

        public static void AddOptionalDecimalAttribute(this XElement element, XName name, decimal value)
        {
            // Zero counts as absent, so 0.00m adds no attribute; AddRequiredDecimalAttribute
            // writes zero as "0.00".
            if (value == 0.0m)
            {
                return;
            }

            element.Add(new XAttribute(name, ToXmlString(value)));
        }

        public static void AddRequiredDecimalAttribute(this XElement element, XName name, decimal value)
        {
            element.Add(new XAttribute(name, ToXmlString(value)));
        }

        /// <summary>
        /// Goes through ToXmlString, so the attribute keeps the value's offset instead of
        /// converting to UTC.
        /// </summary>
        public static void AddAttribute(this XElement element, XName name, DateTimeOffset value)
        {
            element.Add(new XAttribute(name, ToXmlString(value)));
        }

        public static void AddAttribute(this XElement element, XName name, string value)
        {
            // Only null is skipped; an empty string still adds an empty attribute.
            if (value != null)
            {
                element.Add(new XAttribute(name, value));
            }
        }
    }
}
