using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.Core.Xml
{
    /// <summary>
    /// Element or text node of the library's XML model.
    /// </summary>
    internal class XmlNode
    {
        internal XmlNode()
        {
            Attributes = new Dictionary<XmlName, string>();
            ChildNodes = new List<XmlNode>();
        }

        internal XmlNode(XmlName name) : this()
        {
            Name = name;
        }

        internal XmlName Name { get; set; }

        internal XmlNodeType Type { get; set; }

        /// <summary>
        /// The text of a text node, or the text directly inside an element.
        /// </summary>
        internal string Content { get; set; }

        internal Dictionary<XmlName, string> Attributes { get; set; }

        internal List<XmlNode> ChildNodes { get; set; }

        internal XmlNode ParentNode { get; set; }

        internal XmlDocument Document { get; set; }

        /// <summary>
        /// The declarations of the element's style attribute, or null.
        /// </summary>
        internal Dictionary<string, string> Style { get; set; }

        /// <summary>
        /// The xmlns attribute that declares the element's namespace.
        /// </summary>
        internal XmlName XmlNamespace { get; set; }

        /// <summary>
        /// The first descendant along a "/"-separated path of element names, or null.
        /// </summary>
        internal XmlNode SelectSingleNode(string path)
        {
            XmlNode node = this;
            foreach (string step in path.Split('/'))
            {
                if (step.Length == 0)
                {
                    continue;
                }
                XmlNode next = null;
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Type == XmlNodeType.Element && child.Name != null && child.Name.Value == step)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                node = next;
            }
            return node;
        }

        /// <summary>
        /// The first descendant along a path of element names, or null.
        /// </summary>
        internal XmlNode SelectSingleNode(string[] path)
        {
            return SelectSingleNode(string.Join("/", path));
        }

        /// <summary>
        /// The elements at the end of a path of element names.
        /// </summary>
        internal List<XmlNode> SelectNodes(string[] path)
        {
            XmlNode parent = path.Length > 1 ? SelectSingleNode(string.Join("/", path, 0, path.Length - 1)) : this;
            return parent == null ? new List<XmlNode>() : parent.SelectNodes(path[path.Length - 1]);
        }

        /// <summary>
        /// The first child element of the given name that has the attribute (with the value, when
        /// one is given), or null.
        /// </summary>
        internal XmlNode SelectSingleNode(string name, string attributeName, string attributeValue)
        {
            foreach (XmlNode child in ChildNodes)
            {
                if (child.Type != XmlNodeType.Element || child.Name == null || child.Name.Value != name)
                {
                    continue;
                }
                foreach (KeyValuePair<XmlName, string> attribute in child.Attributes)
                {
                    if (attribute.Key.Value == attributeName && (attributeValue == null || attribute.Value == attributeValue))
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The child elements of the given name.
        /// </summary>
        internal List<XmlNode> SelectNodes(string name)
        {
            List<XmlNode> result = new List<XmlNode>();
            foreach (XmlNode child in ChildNodes)
            {
                if (child.Type == XmlNodeType.Element && child.Name != null && child.Name.Value == name)
                {
                    result.Add(child);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the node and its children as XML text.
        /// </summary>
        internal virtual void Save(System.Xml.XmlWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            writer.WriteRaw(sb.ToString());
        }

        internal virtual void WriteTo(StringBuilder sb)
        {
            if (Type == XmlNodeType.Text)
            {
                sb.Append(Escape(Content, false));
                return;
            }
            sb.Append('<').Append(Name.Value);
            if (Attributes != null)
            {
                foreach (KeyValuePair<XmlName, string> attribute in Attributes)
                {
                    sb.Append(' ').Append(attribute.Key.Value).Append("=\"").Append(Escape(attribute.Value, true)).Append('"');
                }
            }
            bool hasText = !string.IsNullOrEmpty(Content) && !HasTextChildren();
            if (!hasText && (ChildNodes == null || ChildNodes.Count == 0))
            {
                sb.Append("/>");
                return;
            }
            sb.Append('>');
            if (hasText)
            {
                sb.Append(Escape(Content, false));
            }
            if (ChildNodes != null)
            {
                foreach (XmlNode child in ChildNodes)
                {
                    child.WriteTo(sb);
                }
            }
            sb.Append("</").Append(Name.Value).Append('>');
        }

        private bool HasTextChildren()
        {
            if (ChildNodes == null)
            {
                return false;
            }
            foreach (XmlNode child in ChildNodes)
            {
                if (child.Type == XmlNodeType.Text)
                {
                    return true;
                }
            }
            return false;
        }

        private static string Escape(string text, bool attribute)
        {
            if (text == null)
            {
                return "";
            }
            text = text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
            return attribute ? text.Replace("\"", "&quot;") : text;
        }
    }
}
