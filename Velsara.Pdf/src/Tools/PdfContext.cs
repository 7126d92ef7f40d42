/*
 * Stores named values in a string-keyed dictionary. Every Add overload ends in Dictionary.Add, so
 * a repeated key throws, and a bulk add keeps the items before it.
 */
using System.Collections.Generic;

namespace Velsara.Pdf.Tools
{
    public class PdfContext
    {
        public Dictionary<string, object> Collection { get; private set; } = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            Collection.Add(key, value);
        }

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        public void Add(IEnumerable<KeyValuePair<string, object>> collection)
        {
            foreach (var item in collection)
            {
                Add(item.Key, item.Value);
            }
        }
    }
}
