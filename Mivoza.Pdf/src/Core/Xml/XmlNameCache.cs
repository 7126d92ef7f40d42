/*
 * Interns XmlName objects: the first request for a name text creates and stores an instance, and
 * every later request for the same text returns that same object, so callers share one instance
 * per text.
 */
using System.Collections.Generic;

namespace Mivoza.Pdf.Core.Xml
{
    /// <summary>
    /// Hands out one XmlName instance per name text.
    /// </summary>
    internal class XmlNameCache
    {
        private readonly Dictionary<string, XmlName> names = new Dictionary<string, XmlName>();

        internal XmlName GetName(string value)
        {
            XmlName name;
            if (!names.TryGetValue(value, out name))
            {
                name = new XmlName(value);
                names[value] = name;
            }
            return name;
        }
    }
}
