/*
 * Builds the library's node tree from XML in one forward pass of an XmlReader. The variable
 * current is the innermost open element. Each start tag adds a node under it and becomes the new
 * current unless the element is empty, and each end tag steps back through ParentNode. Text
 * becomes child text nodes and is also appended to the parent's Content, so when a style element
 * closes, ParseStyleSheet can turn its full text into Css. Inline style attributes go through
 * ParseDeclarations into the node's Style.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mivoza.Pdf.Core.Xml
{
    /// <summary>
    /// XML document of the library's model: the root element, and the rules of any CSS style
    /// elements (for SVG).
    /// </summary>
    internal class XmlDocument
    {
        internal XmlNode Root { get; set; }

        /// <summary>
        /// Style rules by selector ("rect", ".name"), or null when the document has none.
        /// </summary>
        internal Dictionary<string, Dictionary<string, string>> Css { get; set; }

        /// <summary>
        /// Reads a document; DTDs are ignored and no external resource is fetched.
        /// </summary>
        internal void Load(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            XmlNameCache names = new XmlNameCache();
            Root = null;
            XmlNode current = null;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case System.Xml.XmlNodeType.Element:
                            {
                                XmlNode node = new XmlNode(names.GetName(reader.Name));
                                node.Document = this;
                                node.ParentNode = current;
                                bool empty = reader.IsEmptyElement;
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        XmlName attributeName = names.GetName(reader.Name);
                                        node.Attributes[attributeName] = reader.Value;
                                        // An xmlns declaration whose local name matches the
                                        // element's prefix, such as xmlns:svg on an svg:rect, sets
                                        // that attribute's name as the node's XmlNamespace.
                                        if (reader.Prefix == "xmlns" && reader.LocalName == node.Name.Prefix)
                                        {
                                            node.XmlNamespace = attributeName;
                                        }
                                    }
                                    while (reader.MoveToNextAttribute());
                                    reader.MoveToElement();
                                }
                                string style;
                                if (node.Attributes.TryGetValue(names.GetName("style"), out style))
                                {
                                    node.Style = ParseDeclarations(style);
                                }
                                // The first element has no open parent and becomes Root. Once Root
                                // closes, current is null again.
                                if (current == null)
                                {
                                    Root = node;
                                }
                                else
                                {
                                    current.ChildNodes.Add(node);
                                }
                                // XmlReader reports no EndElement for an empty element such as
                                // <rect/>. Such an element must not become current, or the next
                                // end tag would pop the wrong node.
                                if (!empty)
                                {
                                    current = node;
                                }
                                break;
                            }
                        case System.Xml.XmlNodeType.EndElement:
                            // Content holds the element's own text and CDATA appended so far, so
                            // the style sheet is parsed only after the whole element has been
                            // read.
                            if (current != null && current.Name.LocalName == "style")
                            {
                                ParseStyleSheet(current.Content);
                            }
                            current = current != null ? current.ParentNode : null;
                            break;
                        // Text outside any element is dropped. Plain whitespace nodes are not in
                        // this list, so they are skipped, while significant whitespace is kept.
                        case System.Xml.XmlNodeType.Text:
                        case System.Xml.XmlNodeType.CDATA:
                        case System.Xml.XmlNodeType.SignificantWhitespace:
                            if (current != null)
                            {
                                XmlNode text = new XmlNode(names.GetName("#text"));
                                text.Type = Mivoza.Pdf.Core.Xml.XmlNodeType.Text;
                                text.Content = reader.Value;
                                text.ParentNode = current;
                                text.Document = this;
                                current.ChildNodes.Add(text);
                                current.Content = current.Content + reader.Value;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// "a: b; c: d" as a map of property to value.
        /// </summary>
        internal static Dictionary<string, string> ParseDeclarations(string text)
        {
            // Splits on ';' and then at the first ':', so a value may contain colons. Parts with
            // no colon, or with nothing before it, are skipped, and a repeated property keeps its
            // last value. For example, "fill: red; stroke:blue" gives fill = red and stroke =
            // blue.
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string declaration in text.Split(';'))
            {
                int colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    result[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                }
            }
            return result;
        }

        /// <summary>
        /// Reads selector { declarations } blocks in order and stops at the first missing '{' or
        /// '}'. Comma-separated selectors share one declaration map. A selector seen again, in this
        /// or a later style element, replaces its earlier map rather than merging with it. Example:
        /// "rect, .a { fill: red } circle{stroke:blue}" maps rect and .a to {fill: red} and circle
        /// to {stroke: blue}.
        /// </summary>
        private void ParseStyleSheet(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Css is created on the first non-empty style text, so it stays null for documents
            // without one.
            if (Css == null)
            {
                Css = new Dictionary<string, Dictionary<string, string>>();
            }
            int position = 0;
            while (position < text.Length)
            {
                int open = text.IndexOf('{', position);
                int close = open < 0 ? -1 : text.IndexOf('}', open);
                if (close < 0)
                {
                    break;
                }
                Dictionary<string, string> declarations = ParseDeclarations(text.Substring(open + 1, close - open - 1));
                foreach (string selector in text.Substring(position, open - position).Split(','))
                {
                    string key = selector.Trim();
                    if (key.Length > 0)
                    {
                        Css[key] = declarations;
                    }
                }
                position = close + 1;
            }
        }
    }
}
