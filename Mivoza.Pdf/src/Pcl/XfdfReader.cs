/*
 * Parses XFDF form data from a stream into a flat list of fields whose names are dot-joined paths.
 * XfdfDocument.Load or the stream constructor loads the XML and hands it to XfdfReader, whose Read
 * takes the href attribute of the 'f' node and the children of the 'fields' node. ParseFields
 * builds a tree of XfdfField objects by recursing over nested 'field' nodes, and Flatten then
 * walks that tree so that only leaf fields remain, each keeping its Value or Values. The document
 * copies the reader's Fields and Href after Read, so both stay null when the matching node is
 * missing.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Xml;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// One form field: a leaf holds a single Value or, when it had several value nodes, an array in
    /// Values, while a container holds child Fields instead.
    /// </summary>
    internal class XfdfField
    {
        private string name;
        private string value;
        private string[] values;
        private XfdfFieldCollection fields;

        internal XfdfField(string name, string value, string[] values)
        {
            this.name = name;
            this.value = value;
            this.values = values;
        }

        internal string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        internal string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
        internal string[] Values
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }
        internal XfdfFieldCollection Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }
    }
    internal sealed class XfdfFieldCollection : List<XfdfField>
    {
        internal XfdfFieldCollection(XfdfDocument owner)
        {

        }
    }
    internal class XfdfDocument
    {
        private string fileName;
        private string href;
        private XfdfFieldCollection fields;
        private bool modified = true;

        internal XfdfDocument()
        {
            fileName = "";
        }

        internal XfdfDocument(System.IO.Stream stream)
        {
            fileName = "";
            Read(stream);
        }

        internal string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
        internal string Href
        {
            get
            {
                return href;
            }
        }
        internal XfdfFieldCollection Fields
        {
            get
            {
                return fields;
            }
        }

        internal static XfdfDocument Load(System.IO.Stream stream)
        {
            return Load("", stream);
        }

        /// <summary>
        /// Parses the stream into a new document and, whenever fileName is not null, disposes the
        /// stream afterwards whether or not parsing throws; the one-argument overload passes an
        /// empty string, so it disposes too. Errors from Read are rethrown unchanged.
        /// </summary>
        internal static XfdfDocument Load(string fileName, System.IO.Stream stream)
        {
            XfdfDocument result = new XfdfDocument();

            try
            {
                result.Read(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    stream.Dispose();
                }
            }

            return result;
        }

        public void MarkModified()
        {
            SetModified(true);
        }

        /// <summary>
        /// Changes the flag only when it is currently false and a file name is set.
        /// </summary>
        protected void SetModified(bool value)
        {
            if (!this.modified)
            {
                if (fileName != "")
                {
                    this.modified = true;
                }
            }
        }

        /// <summary>
        /// Fields and Href are overwritten with the reader's results even when those are null, so a
        /// second Read discards the earlier fields.
        /// </summary>
        protected void Read(System.IO.Stream stream)
        {
            XmlDocument doc = new XmlDocument();

            doc.Load(stream);

            XfdfReader reader = new XfdfReader(doc);

            reader.Read();

            fields = reader.Fields;
            href = reader.Href;

            doc = null;
        }
    }
    internal class XfdfReader
    {
        private XmlDocument document;
        private XfdfFieldCollection fields;
        private string href;
        internal XfdfReader(XmlDocument document)
        {
            this.document = document;
        }

        internal XfdfFieldCollection Fields
        {
            get
            {
                return fields;
            }
        }
        internal string Href
        {
            get
            {
                return href;
            }
        }
        internal void Read()
        {
            XmlNode xdpNode = document.Root;
            string[] hrefPath = new string[] { "f" };
            // Href stays null when there is no 'f' node or it has no href attribute; a found value
            // is trimmed.
            XmlNode xfaHrefNode = xdpNode.SelectSingleNode(hrefPath);
            XmlName hrefAttToken = new XmlName("href");

            // Document file name :
            if (xfaHrefNode != null && xfaHrefNode.Attributes[hrefAttToken] != null)
            {
                href = xfaHrefNode.Attributes[hrefAttToken].Trim();
            }

            // Fields :
            string[] fieldsPath = new string[] { "fields" };
            // Without a 'fields' node, fields stays null rather than becoming an empty collection.
            XmlNode xfaFieldsNode = xdpNode.SelectSingleNode(fieldsPath);

            if (xfaFieldsNode != null)
            {
                fields = ReadFields(xfaFieldsNode.ChildNodes);
            }
        }
        /// <summary>
        /// Two passes: ParseFields keeps the nesting, then Flatten turns it into dot-joined names.
        /// </summary>
        private XfdfFieldCollection ReadFields(List<XmlNode> nodes)
        {
            XfdfFieldCollection fieldTree = ParseFields(nodes);
            fieldTree = Flatten(fieldTree);
            return fieldTree;
        }
        /// <summary>
        /// Every node in the list is treated as a field candidate regardless of its element name;
        /// deeper levels come only from 'field' child nodes.
        /// </summary>
        private XfdfFieldCollection ParseFields(List<XmlNode> nodes)
        {
            XfdfFieldCollection result = new XfdfFieldCollection(null);
            XmlName nameAttToken = new XmlName("name");

            // Iterate through fields :
            for (int i = 0; i < nodes.Count; i++)
            {
                string name = "";
                string xfaFieldValue = "";

                XmlNode fieldNode = nodes[i];

                if (fieldNode.Attributes[nameAttToken] != null)
                {
                    name = fieldNode.Attributes[nameAttToken].Trim();
                }

                // Nodes with a missing or blank name are skipped together with all of their
                // children.
                if (name.Length > 0)
                {
                    XfdfField field = new XfdfField(name, xfaFieldValue, null);

                    result.Add(field);

                    string[] fieldPath = new string[] { "field" };
                    List<XmlNode> xfaFieldNodes = fieldNode.SelectNodes(fieldPath);

                    // A node with 'field' children becomes a container, and its own value nodes
                    // are not read.
                    if (xfaFieldNodes.Count > 0) // Field container?
                    {
                        field.Fields = ParseFields(xfaFieldNodes);
                    }
                    else // Terminal field
                    {
                        string[] valuePath = new string[] { "value" };
                        List<XmlNode> xfaFieldValueNodes = fieldNode.SelectNodes(valuePath);

                        // No value node leaves Value as an empty string and Values null; two or
                        // more fill only Values, so Value stays empty; exactly one fills only
                        // Value.
                        if (xfaFieldValueNodes.Count > 0) // There is field 'value' node ?
                        {
                            if (xfaFieldValueNodes.Count > 1)
                            {
                                string[] names = new string[xfaFieldValueNodes.Count];

                                for (int k = 0; k < xfaFieldValueNodes.Count; k++)
                                {
                                    names[k] = xfaFieldValueNodes[k].Content;
                                }

                                field.Values = names;
                            }
                            else
                            {
                                field.Value = xfaFieldValueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each top-level field starts its path with its own name.
        /// </summary>
        private XfdfFieldCollection Flatten(XfdfFieldCollection fieldTree)
        {
            XfdfFieldCollection result = new XfdfFieldCollection(null);

            for (int index = 0; index < fieldTree.Count; index++)
            {
                FlattenField(result, fieldTree[index].Name, fieldTree[index]);
            }
            return result;
        }
        /// <summary>
        /// Example: field 'a' holding 'b' with value '1' and 'c' with no value yields two entries,
        /// 'a.b' with Value '1' and 'a.c' with an empty Value. Containers add no entry themselves,
        /// a container whose Fields is empty counts as a leaf, and duplicate full names are kept as
        /// separate entries.
        /// </summary>
        private void FlattenField(XfdfFieldCollection result, string fullName, XfdfField field)
        {
            if (field.Fields != null && field.Fields.Count > 0)
            {
                for (int index = 0; index < field.Fields.Count; index++)
                {
                    FlattenField(
                        result,
                        fullName + "." + field.Fields[index].Name,
                        field.Fields[index]
                    );
                }
                return;
            }

            XfdfField XDPTreeItem = new XfdfField(fullName, field.Value, field.Values);

            result.Add(XDPTreeItem);
        }
    }
}
