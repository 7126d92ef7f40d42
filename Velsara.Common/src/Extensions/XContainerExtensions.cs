using System.Xml.Linq;

namespace Velsara.Common.Extensions
{
    public static class XContainerExtensions
    {
        /// <summary>
        /// Follows the names one child element at a time, e.g. Envelope, Body, Response; returns
        /// null as soon as a step is missing.
        /// </summary>
        public static XElement ElementWithPath(this XContainer container, params XName[] path)
        {
            XElement element = null;

            foreach (var name in path)
            {
                element = container?.Element(name);
                container = element;
            }

            return element;
        }
    }
}
