/*
 * Wraps a document's AcroForm dictionary and moves field values into and out of it. The
 * constructor finds or creates the dictionary in the catalog. LoadFields builds the field
 * collection from the /Fields tree, ties each widget to the page whose /Annots holds it, and
 * clears modified flags. ImportData and ExportData pick an FDF, XFDF or plain XML reader or
 * writer; these walk the /Fields tree recursively and match entries to fields by full name.
 * AttachField and DetachField keep the dictionary tree consistent as fields come and go, and
 * ResetFields replaces the whole form with an empty one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.Pcl;
using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;

namespace Mivoza.Pdf.Forms
{
    public class PdfForm
    {
        // Fields
        private bool formFlag;
        /// <summary>
        /// General string-keyed bag exposed through State; this class itself never reads it.
        /// </summary>
        private Dictionary<string, object> state;
        /// <summary>
        /// ResetFields swaps in a new dictionary, so a reference saved elsewhere can go stale.
        /// </summary>
        private PdfCosDictionary acroForm;
        private PdfFixedDocument document;
        private PdfFieldCollection fields;
        private PdfCalculatedFieldCollection calculatedFields;

        // Methods
        internal PdfForm(PdfFixedDocument document, PdfCosDictionary catalog)
        {
            this.document = document;
            // If the catalog's AcroForm entry is missing or not a dictionary, a new one with an
            // empty /Fields array is created and stored in the catalog.
            acroForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;
            if (acroForm == null)
            {
                acroForm = new PdfCosDictionaryContainer();
                acroForm[PdfNames.Fields] = new PdfCosArray();
                catalog[PdfNames.AcroForm] = acroForm;
            }
            // SigFlags is overwritten with 3 on every construction, whatever the loaded file held.
            acroForm[PdfNames.SigFlags] = new PdfCosNumber(3.0);
            // Both collections start empty; LoadFields fills the field collection.
            fields = new PdfFieldCollection(this);
            calculatedFields = new PdfCalculatedFieldCollection(this);
            state = new Dictionary<string, object>();
        }

        /// <summary>
        /// A node with &lt;value&gt; children is a leaf holding those values, and its full name is
        /// its own local name prefixed by its ancestors up to &lt;fields&gt;, joined with dots. For
        /// example,
        /// &lt;fields&gt;&lt;a&gt;&lt;b&gt;&lt;value&gt;x&lt;/value&gt;&lt;/b&gt;&lt;/a&gt;&lt;/fields&gt;
        /// yields "a.b" with ["x"]. A node without &lt;value&gt; children leaves its own name out,
        /// so its name comes only from its ancestors and its Content is the single value.
        /// </summary>
        private void ImportXmlNodes(List<XmlNode> nodes)
        {
            XmlName originalName = new XmlName("xfdf:original");
            for (int index = 0; index < nodes.Count; index++)
            {
                bool hasValues = false;
                string content = nodes[index].Content;
                string[] values = new string[] { content };
                if (nodes[index].ChildNodes.Count > 0)
                {
                    List<string> valueList = new List<string>();
                    for (int i = 0; i < nodes[index].ChildNodes.Count; i++)
                    {
                        if (nodes[index].ChildNodes[i].Name.LocalName == "value")
                        {
                            valueList.Add(nodes[index].ChildNodes[i].Content);
                        }
                    }
                    if (valueList.Count > 0)
                    {
                        values = valueList.ToArray();
                        hasValues = true;
                    }
                }
                XmlNode parentNode = nodes[index].ParentNode;
                string fullName = hasValues ? nodes[index].Name.LocalName : "";
                // The climb ends only at an element named "fields"; ImportXml guarantees the root
                // has that name.
                while (parentNode.Name.Value != "fields")
                {
                    if (fullName.Length > 0)
                    {
                        // Once a name part exists, a dot goes before it, so parts join as "a.b.c".
                        fullName = "." + fullName;
                    }
                    // WriteXmlField writes names that start with a digit as <field
                    // xfdf:original="...">, because XML element names cannot start with a digit.
                    // That attribute gives back the real part name.
                    if (parentNode.Attributes.ContainsKey(originalName))
                    {
                        fullName = parentNode.Attributes[originalName] + fullName;
                    }
                    else
                    {
                        fullName = parentNode.Name.Value + fullName;
                    }
                    parentNode = parentNode.ParentNode;
                }
                // Names with no matching field are skipped, and exceptions from UpdateFieldValue
                // are swallowed, so one bad value does not stop the rest of the import.
                PdfField field = fields[fullName];
                if (field != null)
                {
                    try
                    {
                        field.UpdateFieldValue(values);
                    }
                    catch
                    {
                    }
                }
                // Only nodes without <value> children are descended into, since a leaf's children
                // are its value elements.
                if ((nodes[index].ChildNodes != null) && !hasValues)
                {
                    ImportXmlNodes(nodes[index].ChildNodes);
                }
            }
        }

        /// <summary>
        /// Writes XFDF: an xfdf root in its namespace, an &lt;f href&gt; naming the PDF file,
        /// &lt;ids&gt; with the document ID, then one nested &lt;field&gt; element per /Fields
        /// entry.
        /// </summary>
        private void ExportXfdf(Stream stream, string pdfFileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
            writer.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");
            writer.WriteStartElement("f");
            writer.WriteAttributeString("href", pdfFileName);
            writer.WriteEndElement();
            writer.WriteStartElement("ids");
            string id = PdfValueConverter.ToHex(document.ID);
            // Drops the first and last character of the hex form. ExportFdf keeps them because
            // there the hex is written as raw PDF syntax.
            id = id.Substring(1, id.Length - 2);
            writer.WriteAttributeString("original", id);
            // Both original and modified carry the same current ID.
            writer.WriteAttributeString("modified", id);
            writer.WriteEndElement();
            writer.WriteStartElement("fields");
            if (AcroForm[PdfNames.Fields] is PdfCosArray array)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosDictionary dictionary = array[i] as PdfCosDictionary;
                    WriteXfdfField(writer, dictionary);
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            // The writer is flushed but not disposed, so this method does not close the caller's
            // stream.
            writer.Flush();
        }

        /// <summary>
        /// Copies only /T, /V and, recursively, /Kids into fresh dictionaries. An entry without /T
        /// is dropped together with its whole subtree. /V is assigned the source's own object.
        /// </summary>
        private void AddFdfField(PdfCosArray target, PdfCosDictionary source)
        {
            PdfCosObject name = source[PdfNames.T];
            if (name != null)
            {
                PdfCosDictionary fdfField = new PdfCosDictionary();
                fdfField[PdfNames.T] = name;
                if (source[PdfNames.Kids] is PdfCosArray kids)
                {
                    PdfCosArray fdfKids = new PdfCosArray();
                    fdfField[PdfNames.Kids] = fdfKids;
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary dictionary = kids[i] as PdfCosDictionary;
                        AddFdfField(fdfKids, dictionary);
                    }
                }
                if (source[PdfNames.V] != null)
                {
                    fdfField[PdfNames.V] = source[PdfNames.V];
                }
                target.Add(fdfField);
            }
        }

        /// <summary>
        /// Fields are matched by FullName. Unmatched entries are skipped, and exceptions from
        /// ApplyFieldSettings are swallowed so the rest still import.
        /// </summary>
        internal void ImportFdf(FdfStorage fdfData)
        {
            for (int i = 0; i < fdfData.Fields.Count; i++)
            {
                FdfFieldSettings settings = fdfData.Fields[i];
                PdfField field = fields[settings.FullName];
                if (field != null)
                {
                    try
                    {
                        field.ApplyFieldSettings(settings);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// A null field collection imports nothing. Otherwise each entry is matched by Name, with
        /// failures swallowed as in ImportFdf.
        /// </summary>
        internal void ImportXfdf(XfdfDocument xfdfData)
        {
            XfdfFieldCollection xfdfFields = xfdfData.Fields;
            if (xfdfFields != null)
            {
                for (int i = 0; i < xfdfFields.Count; i++)
                {
                    PdfField field = fields[xfdfFields[i].Name];
                    if (field != null)
                    {
                        try
                        {
                            field.ImportFieldValue(xfdfFields[i]);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one element per named field: the /T name as the element name, or &lt;field
        /// xfdf:original&gt; when it starts with a digit. Kids nest inside, an array /V becomes
        /// &lt;value&gt; elements, and any other /V is written as text. An entry with an empty /T
        /// is skipped along with its kids.
        /// </summary>
        private void WriteXmlField(XmlWriter writer, PdfCosDictionary source)
        {
            string name = source.GetStringValue("/T", "");
            string value = source.GetStringValue("/V", "");
            PdfCosArray values = source[PdfNames.V] as PdfCosArray;
            PdfCosArray kids = source[PdfNames.Kids] as PdfCosArray;
            if (name != "")
            {
                if (char.IsDigit(name[0]))
                {
                    writer.WriteStartElement("field");
                    writer.WriteAttributeString("xfdf", "original", "http://ns.adobe.com/xfdf/", name);
                }
                else
                {
                    writer.WriteStartElement(name);
                }
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary dictionary = kids[i] as PdfCosDictionary;
                        WriteXmlField(writer, dictionary);
                    }
                }
                if (values != null)
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                        writer.WriteStartElement("value");
                        writer.WriteString(values[j].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    // A value starting with "/" is a PDF name. The slash is removed and the rest
                    // is passed through UnescapeName before writing.
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = PdfSyntaxHelper.UnescapeName(value);
                    }
                    writer.WriteString(value);
                }
                writer.WriteEndElement();
            }
        }

        private void ExportFdf(Stream stream, string pdfFileName)
        {
            // Save context for a single indirect object, with no encryption handler.
            SaveContext writeContext = new SaveContext(1, stream, new PdfNoSecurityHandler(), false) {
                Offsets = new long[2]
            };
            PdfTokenWriter.WriteText(stream, "%FDF-1.2\n");
            PdfCosDictionaryContainer root = new PdfCosDictionaryContainer();
            // Object number 1 matches the "/Root 1 0 R" written in the trailer below.
            root.AssignNumber(writeContext, 1L);
            PdfCosDictionary fdf = new PdfCosDictionary();
            fdf[PdfNames.F] = new PdfCosString(pdfFileName);
            PdfCosArray ids = new PdfCosArray();
            // The hex form keeps its delimiters because it is emitted as raw PDF text, and the
            // same ID object fills both array slots.
            PdfCosRawText id = new PdfCosRawText(PdfValueConverter.ToHex(document.ID));
            ids.Add(id);
            ids.Add(id);
            fdf[PdfNames.ID] = ids;
            PdfCosArray fdfFields = new PdfCosArray();
            fdf[PdfNames.Fields] = fdfFields;
            if (acroForm[PdfNames.Fields] is PdfCosArray formFields)
            {
                for (int i = 0; i < formFields.Length; i++)
                {
                    PdfCosDictionary dictionary = formFields[i] as PdfCosDictionary;
                    AddFdfField(fdfFields, dictionary);
                }
            }
            root[PdfNames.FDF] = fdf;
            root.WriteTo(writeContext, 1L);
            PdfTokenWriter.WriteText(stream, "trailer\n<</Root 1 0 R>>\n");
            stream.Flush();
        }

        /// <summary>
        /// Sets IsModified on every field dictionary, its kids, and its normal appearance, and calls
        /// SetModifiedDeep with the same flag. The visited map keeps shared or cyclic /Kids references from
        /// recursing forever.
        /// </summary>
        internal void SetFieldsModified(PdfCosArray fieldArray, bool value, Dictionary<PdfCosDictionary, bool> visited)
        {
            for (int i = 0; i < fieldArray.Length; i++)
            {
                if (fieldArray[i] is PdfCosDictionary fieldDictionary && !visited.ContainsKey(fieldDictionary))
                {
                    fieldDictionary.IsModified = value;
                    visited[fieldDictionary] = true;
                    if (fieldDictionary[PdfNames.Kids] is PdfCosArray kids)
                    {
                        SetFieldsModified(kids, value, visited);
                    }
                    if (fieldDictionary[PdfNames.AP] is PdfCosDictionary appearance)
                    {
                        appearance.SetModifiedDeep(value);
                        if (appearance[PdfNames.N] is PdfCosDictionary normalAppearance)
                        {
                            normalAppearance.IsModified = value;
                            normalAppearance.SetModifiedDeep(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The root element must be &lt;fields&gt;, otherwise ArgumentException is thrown before
        /// any field changes.
        /// </summary>
        private void ImportXml(Stream stream)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(stream);
            if (xmlDocument.Root.Name.Value != "fields")
            {
                throw new ArgumentException("The XML form data stream is not valid");
            }
            ImportXmlNodes(xmlDocument.Root.ChildNodes);
        }

        /// <summary>
        /// Each entry is written as &lt;field name="..."&gt;. An entry is kept if it has a name or
        /// kids, so a nameless container still wraps its children. A /V that is a PDF name loses
        /// its slash and is unescaped, so /On#20Off becomes &lt;value&gt;On Off&lt;/value&gt;.
        /// </summary>
        private void WriteXfdfField(XmlWriter writer, PdfCosDictionary source)
        {
            string name = source.GetStringValue("/T", "");
            string value = source.GetStringValue("/V", "");
            PdfCosArray values = source[PdfNames.V] as PdfCosArray;
            PdfCosArray kids = source[PdfNames.Kids] as PdfCosArray;
            if ((name != "") || (kids != null))
            {
                writer.WriteStartElement("field");
                writer.WriteAttributeString("name", name);
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary dictionary = kids[i] as PdfCosDictionary;
                        WriteXfdfField(writer, dictionary);
                    }
                }
                if (values != null)
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                        writer.WriteStartElement("value");
                        writer.WriteString(values[j].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    writer.WriteStartElement("value");
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = PdfSyntaxHelper.UnescapeName(value);
                    }
                    writer.WriteString(value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Three independent checks: a format matching none of them writes nothing.
        /// </summary>
        public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
        {
            if (format == PdfFormDataFormat.FDF)
            {
                ExportFdf(stream, pdfFileName);
            }
            if (format == PdfFormDataFormat.XFDF)
            {
                ExportXfdf(stream, pdfFileName);
            }
            if (format == PdfFormDataFormat.XML)
            {
                ExportXml(stream);
            }
        }

        public void FlattenField(PdfField field)
        {
            // Counting down keeps the loop valid even if Flatten removes widgets from the
            // collection.
            for (int i = field.Widgets.Count - 1; i >= 0; i--)
            {
                field.Widgets[i].Flatten();
            }
        }

        public void FlattenFields()
        {
            for (int i = 0; i < document.Pages.Count; i++)
            {
                // Each page updates its form fields first. After that, ResetFields replaces the
                // whole form with an empty AcroForm.
                document.Pages[i].UpdateFormFields();
            }
            ResetFields();
        }

        private void ExportXml(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("fields");
            if (AcroForm[PdfNames.Fields] is PdfCosArray array)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosDictionary dictionary = array[i] as PdfCosDictionary;
                    WriteXmlField(writer, dictionary);
                }
            }
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// FDF and XFDF are parsed into intermediate objects and then applied; XML nodes are
        /// applied directly while walking.
        /// </summary>
        public void ImportData(Stream stream, PdfFormDataFormat dataFormat)
        {
            if (dataFormat == PdfFormDataFormat.FDF)
            {
                FdfStorage fdfData = FdfStorage.LoadFrom(stream);
                ImportFdf(fdfData);
            }
            if (dataFormat == PdfFormDataFormat.XFDF)
            {
                XfdfDocument xfdfData = XfdfDocument.Load(stream);
                ImportXfdf(xfdfData);
            }
            if (dataFormat == PdfFormDataFormat.XML)
            {
                ImportXml(stream);
            }
        }

        /// <summary>
        /// Climbs from the field's dictionary, removing it from its parent's /Kids and clearing its
        /// /Parent. If the parent still has kids, the climb stops and nothing else changes. If the
        /// parent is now empty, the parent is removed next, so empty ancestors are pruned; for
        /// example, detaching a.b.c where b held only c also removes b from a. A top-level
        /// dictionary whose /Parent is the AcroForm dictionary (set by LoadFields) hits the
        /// no-/Kids break and is removed from /Fields instead.
        /// </summary>
        internal void DetachField(PdfField field)
        {
            PdfCosDictionary current = field.CosFieldDictionary;
            for (PdfCosDictionary parent = current[PdfNames.Parent] as PdfCosDictionary; parent != null; parent = current[PdfNames.Parent] as PdfCosDictionary)
            {
                PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    break;
                }
                current[PdfNames.Parent] = null;
                kids.Remove(current);
                if (kids.Length > 0)
                {
                    current = null;
                    break;
                }
                current = parent;
            }
            if (current != null)
            {
                PdfCosArray rootFields = AcroForm[PdfNames.Fields] as PdfCosArray;
                rootFields.Remove(current);
            }
        }

        internal void AttachField(PdfField field, string name)
        {
            // A name clash merges the two fields: both are split, and each widget's Field is
            // cleared before Add so that InsertItem's ownership check passes.
            if (fields[name] is PdfField existing)
            {
                existing.SplitWidgetDictionary();
                field.SplitWidgetDictionary();
                for (int i = 0; i < field.Widgets.Count; i++)
                {
                    field.Widgets[i].Field = null;
                    existing.Widgets.Add(field.Widgets[i]);
                }
            }
            else
            {
                PdfCosDictionary parent = null;
                PdfCosArray kids = acroForm[PdfNames.Fields] as PdfCosArray;
                List<PdfCosDictionary> hierarchy = field.FieldDictionaryHierarchy;
                // If the top dictionary of the hierarchy is already a root field, nothing is
                // attached.
                if (kids.IndexOf(hierarchy[0]) == -1)
                {
                    // Walks the hierarchy level by level, matching /T against the current kids.
                    // The first level with no match is appended there, with /Parent set to the
                    // last match or cleared at the root, and its subtree comes with it. For
                    // example, with a.b present, attaching a.c matches a, then appends c under a.
                    for (int j = 0; j < hierarchy.Count; j++)
                    {
                        bool found = false;
                        string partName = hierarchy[j].GetStringValue("/T", "");
                        for (int k = 0; k < kids.Length; k++)
                        {
                            PdfCosDictionary candidate = kids[k] as PdfCosDictionary;
                            string candidateName = candidate.GetStringValue("/T", "");
                            if (candidateName == partName)
                            {
                                found = true;
                                parent = candidate;
                                // Descends into the matched dictionary's /Kids; the next level
                                // expects that array to exist.
                                kids = parent[PdfNames.Kids] as PdfCosArray;
                                break;
                            }
                        }
                        if (found)
                        {
                            // Every level matched, so an equally named dictionary already exists.
                            // Both are split, and the new one's kids are moved under the existing
                            // one.
                            if ((j + 1) == hierarchy.Count)
                            {
                                FormFieldLoader.SplitWidget(parent);
                                FormFieldLoader.SplitWidget(hierarchy[j]);
                                PdfCosArray parentKids = parent[PdfNames.Kids] as PdfCosArray;
                                PdfCosArray childKids = hierarchy[j][PdfNames.Kids] as PdfCosArray;
                                for (int m = 0; m < childKids.Length; m++)
                                {
                                    PdfCosDictionary child = childKids[m] as PdfCosDictionary;
                                    parentKids.Add(child);
                                    child[PdfNames.Parent] = parent;
                                }
                            }
                        }
                        else
                        {
                            if (parent != null)
                            {
                                hierarchy[j][PdfNames.Parent] = parent;
                            }
                            else
                            {
                                hierarchy[j][PdfNames.Parent] = null;
                            }
                            kids.Add(hierarchy[j]);
                            return;
                        }
                    }
                }
            }
        }

        internal void ResetFields()
        {
            // The old dictionary stays in memory but is no longer referenced by the catalog.
            fields.Clear();
            acroForm = new PdfCosDictionaryContainer();
            acroForm[PdfNames.Fields] = new PdfCosArray();
            document.PdfFile.Catalog[PdfNames.AcroForm] = acroForm;
        }

        internal void LoadFields()
        {
            if (acroForm != null)
            {
                fields.Clear();
                PdfCosArray array = acroForm[PdfNames.Fields] as PdfCosArray;
                for (int index = 0; index < array.Length; index++)
                {
                    // Top-level entries without /Parent get one pointing at the AcroForm
                    // dictionary. IsModified is reset so this added link alone does not mark them
                    // changed.
                    if (array[index] is PdfCosDictionary && (array[index] as PdfCosDictionary)[PdfNames.Parent] == null)
                    {
                        (array[index] as PdfCosDictionary)[PdfNames.Parent] = acroForm;
                        (array[index] as PdfCosDictionary).IsModified = false;
                    }
                }
                if (array != null)
                {
                    FormFieldLoader.LoadFields(array, fields);
                }
                // For each widget, the pages are scanned in order for the /Annots array holding
                // its dictionary, and the first match wins. Widgets found on no page keep a null
                // Page and add the field to no page.
                for (int i = 0; i < fields.Count; i++)
                {
                    PdfField field = fields[i];
                    field.Form = this;
                    for (int j = 0; j < field.Widgets.Count; j++)
                    {
                        int pageIndex = -1;
                        for (int k = 0; k < document.Pages.Count; k++)
                        {
                            PdfCosDictionary page = document.Pages[k].ContentStreamContainer;
                            PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
                            if ((annots != null) && (annots.IndexOf(field.Widgets[j].AnnotationDictionary) != -1))
                            {
                                pageIndex = k;
                                break;
                            }
                        }
                        if (pageIndex >= 0)
                        {
                            document.Pages[pageIndex].Fields.AddWithoutSync(field);
                            field.Widgets[j].Page = document.Pages[pageIndex];
                        }
                    }
                }
                array = acroForm[PdfNames.Fields] as PdfCosArray;
                Dictionary<PdfCosDictionary, bool> visited = new Dictionary<PdfCosDictionary, bool>();
                // Clears IsModified and SetModifiedDeep on the whole tree once loading is done.
                SetFieldsModified(array, false, visited);
            }
        }

        // Properties
        internal bool FormFlag
        {
            get
            {
                return formFlag;
            }
            set
            {
                formFlag = value;
            }
        }

        internal Dictionary<string, object> State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        internal PdfCosDictionary AcroForm
        {
            get
            {
                return acroForm;
            }
            // Replacing the dictionary here does not update the catalog; ResetFields does both.
            set
            {
                acroForm = value;
            }
        }

        internal PdfFixedDocument Document
        {
            get
            {
                return document;
            }
        }

        public PdfFieldCollection Fields
        {
            get
            {
                return fields;
            }
        }

        public PdfCalculatedFieldCollection CalculatedFields
        {
            get
            {
                return calculatedFields;
            }
        }

        public bool NeedAppearances
        {
            get
            {
                // Reads false when the key is absent. The setter always writes an explicit
                // boolean, so setting false stores false rather than removing the key.
                return acroForm.GetKeyValueAsBool(PdfNames.NeedAppearances, false);
            }
            set
            {
                acroForm[PdfNames.NeedAppearances] = new PdfCosBoolean(value);
            }
        }
    }
}
