/*
 * Keeps a PDF metadata stream and rebuilds its XMP packet from document information. The public
 * constructor makes an empty stream typed Metadata with subtype XML and sets PDF/A part "1" and
 * conformance "B"; the internal constructor wraps a stream that already exists.
 * UpdateFromDocumentInformation parses any stored packet and makes sure an xmpmeta root and an
 * rdf:RDF node exist. It fills one rdf:Description each for Dublin Core, pdf and xmp properties
 * through the Fill helpers, adds PDF/A identification when IsPdfA is set, and rewrites the stream
 * as UTF-8 between xpacket markers. The Metadata property reads or replaces the raw text directly,
 * and both writers drop the Filter entry before writing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.Pcl;
using XmlNode = Mivoza.Pdf.Core.Xml.XmlNode;
using XmlDocument = Mivoza.Pdf.Core.Xml.XmlDocument;

namespace Mivoza.Pdf
{
	/// <summary>
	/// XMP Metadata stream.
	/// </summary>
	public class PdfXmpMetadata
	{
		/// <summary>
		/// Creates new XMP Metadata.
		/// </summary>
		public PdfXmpMetadata()
		{
			cosStream = new PdfCosStream();
			cosStream[PdfNames.Type] = PdfNames.Metadata;
			cosStream[PdfNames.Subtype] = PdfNames.XML;
            // InternalStream starts as an empty PdfBlockStream, which the Metadata setter and
            // UpdateFromDocumentInformation later truncate and write into; its zero length also
            // makes UpdateFromDocumentInformation skip parsing and build a fresh tree.
            cosStream.InternalStream = new PdfBlockStream();
            // These defaults are written as pdfaid:part and pdfaid:conformance when IsPdfA is set,
            // either through the template placeholders or through FillPdfAExtensionPart.
            pdfaPart = "1";
            pdfaConformance = "B";
        }

		/// <summary>
		/// Wraps a stream already owned by a document; part and conformance stay null here, so a
		/// caller needs to set PdfAPart and PdfAConformance before a PDF/A update if those values
		/// should appear.
		/// </summary>
		internal PdfXmpMetadata(PdfCosStream cosStream)
		{
			this.cosStream = cosStream;
		}

		internal PdfCosStream CosStream
		{
			get { return cosStream;}
		}

        /// <summary>
        /// Read only by UpdateFromDocumentInformation; when true, the PDF/A identification and
        /// extension schema blocks are added or updated in the packet.
        /// </summary>
        internal bool IsPdfA
        {
            get { return isPdfA; }
            set { isPdfA = value; } 
        }

		/// <summary>
		/// Fills placeholder {0} of the template, or the pdfaid:part content when an existing
		/// extension block is updated.
		/// </summary>
		internal string PdfAPart
		{
            get { return pdfaPart; }
            set { pdfaPart = value; } 
		}

        /// <summary>
        /// Fills placeholder {1} of the template, or the pdfaid:conformance content when an
        /// existing extension block is updated.
        /// </summary>
        internal string PdfAConformance
        {
            get { return pdfaConformance; }
            set { pdfaConformance = value; }
        }

		
		/// <summary>
		/// XMP metadata.
		/// </summary>
		public string Metadata
		{
			get
			{
                // The whole decoded stream is read and decoded as UTF-8, the same encoding the
                // setter and UpdateFromDocumentInformation write.
                byte[] result = (cosStream.DecodedStream as PdfBlockStream).ToArray();

                string metadata = Encoding.UTF8.GetString(result, 0, result.Length);

                return metadata;
			}
			set 
			{
				// Null is stored as an empty stream rather than rejected.
				if (value == null)
				{
					value = "";
				}
				byte[] buffer = Encoding.UTF8.GetBytes(value);
				// The Filter entry is removed before raw UTF-8 bytes go in, so readers do not
				// apply a filter left over from the previous content to plain text.
				cosStream[PdfNames.Filter] = null;
                // Truncating first means the stream holds exactly the new bytes: a 100-byte old
                // packet replaced by 40 bytes leaves a length of 40, not 100.
                cosStream.InternalStream.SetLength(0);
                cosStream.InternalStream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Merges document information into the stored XMP and keeps unrelated existing nodes, then
		/// rewrites the whole packet. Existing content is reused as the tree only when its root's
		/// local name is xmpmeta. Any other parsed root is nested inside a new xmpmeta root, and an
		/// empty stream starts from nothing.
		/// </summary>
		internal void UpdateFromDocumentInformation(PdfDocumentInformation documentInformation)
		{
			XmlDocument xmpMetadata = new XmlDocument();
			XmlDocument esistingMetadata = new XmlDocument();
			// Any exception while parsing, building or writing is caught by the empty handler at
			// the end, and the method returns normally.
			try
			{
				XmlNameCache xmlNameCache = new XmlNameCache();

                // Length zero, as after the public constructor, skips parsing, so a fresh tree is
                // built below.
                if (cosStream.InternalStream.Length > 0)
                {
                    esistingMetadata.Load(cosStream.DecodedStream);

                    if (esistingMetadata.Root != null)
                    {
                        // Only the local name is compared, so xmpmeta under any prefix is adopted
                        // as the tree.
                        if (esistingMetadata.Root.Name.LocalName == "xmpmeta")
                        {
                            xmpMetadata = esistingMetadata;
                            // Clearing the reference after adoption stops the nesting step below
                            // from inserting the same root into itself.
                            esistingMetadata = null;
                        }
                    }
                }

                // Reached when the stream was empty or its root was not xmpmeta; a new x:xmpmeta
                // root is made with its own namespace declaration.
                if (xmpMetadata.Root == null)
                {
                    xmpMetadata.Root = new XmlNode(xmlNameCache.GetName("x:xmpmeta"));
                    xmpMetadata.Root.Attributes = new Dictionary<XmlName, string>();
                    xmpMetadata.Root.Attributes[xmlNameCache.GetName("xmlns:x")] = "adobe:ns:meta/";
                    xmpMetadata.Root.XmlNamespace = xmlNameCache.GetName("xmlns:x");

                    // A parsed root that was not xmpmeta becomes the child of the new root, so
                    // when it is rdf:RDF the lookup below reuses it instead of adding a second
                    // one.
                    if (esistingMetadata != null && esistingMetadata.Root != null)
                    {
                        xmpMetadata.Root.ChildNodes.Add(esistingMetadata.Root);
                        esistingMetadata.Root.ParentNode = xmpMetadata.Root;
                        esistingMetadata = null;
                    }
                }

				XmlNode root = xmpMetadata.Root;
				
                // All Description blocks live under this rdf:RDF node; it is created with its
                // namespace declaration when absent.
                XmlNode rdf = root.SelectSingleNode("rdf:RDF");
				if (rdf == null)
				{
                    rdf = new XmlNode(xmlNameCache.GetName("rdf:RDF"));
					rdf.Attributes = new Dictionary<XmlName, string>();
                    rdf.Attributes[xmlNameCache.GetName("xmlns:rdf")] = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
					rdf.XmlNamespace = xmlNameCache.GetName("xmlns:rdf");
					xmpMetadata.Root.ChildNodes.Add(rdf);
					rdf.ParentNode = xmpMetadata.Root;
				}

				
				// The lookup passes the xmlns:dc attribute name, so each of the three Description
				// blocks is told apart by the namespace it declares; a matching block from an
				// existing packet is refilled in place.
				XmlNode descriptionDC = rdf.SelectSingleNode("rdf:Description", "xmlns:dc", null);
				if (descriptionDC == null)
				{
					descriptionDC = new XmlNode(xmlNameCache.GetName("rdf:Description"));
					descriptionDC.Attributes = new Dictionary<XmlName, string>();
					descriptionDC.Attributes[xmlNameCache.GetName("rdf:about")] = "";
					descriptionDC.Attributes[xmlNameCache.GetName("xmlns:dc")] = "http://purl.org/dc/elements/1.1/";
					rdf.ChildNodes.Add(descriptionDC);
					descriptionDC.ParentNode = rdf;

                    // dc:format is written only when the block is new; a block found in an
                    // existing packet keeps whatever format element it already has.
                    XmlNode formatNode = new XmlNode(xmlNameCache.GetName("dc:format"));
					formatNode.Content = "application/pdf";
					descriptionDC.ChildNodes.Add(formatNode);
					formatNode.ParentNode = descriptionDC;
				}

				// Runs on the found or the new block alike, so title, description, subject and
				// creator are refreshed on every update.
				FillDublinCorePart(descriptionDC, xmlNameCache, documentInformation);

				// Same lookup keyed on xmlns:pdf; a new block gets only its namespace, and
				// FillPdfPart adds the elements.
				XmlNode descriptionPDF = rdf.SelectSingleNode("rdf:Description", "xmlns:pdf", null);
				if (descriptionPDF == null)
				{
					descriptionPDF = new XmlNode(xmlNameCache.GetName("rdf:Description"));
					descriptionPDF.Attributes = new Dictionary<XmlName, string>();
					descriptionPDF.Attributes[xmlNameCache.GetName("rdf:about")] = "";
                    descriptionPDF.Attributes[xmlNameCache.GetName("xmlns:pdf")] = "http://ns.adobe.com/pdf/1.3/";
					rdf.ChildNodes.Add(descriptionPDF);
					descriptionPDF.ParentNode = rdf;
				}
				
				FillPdfPart(descriptionPDF, xmlNameCache, documentInformation);

				// Same lookup keyed on xmlns:xmp; FillXmpPart then writes the creator tool and
				// both dates.
				XmlNode descriptionXmp = rdf.SelectSingleNode("rdf:Description", "xmlns:xmp", null);
				if (descriptionXmp == null)
				{
					descriptionXmp = new XmlNode(xmlNameCache.GetName("rdf:Description"));
					descriptionXmp.Attributes = new Dictionary<XmlName, string>();
					descriptionXmp.Attributes[xmlNameCache.GetName("rdf:about")] = "";
                    descriptionXmp.Attributes[xmlNameCache.GetName("xmlns:xmp")] = "http://ns.adobe.com/xap/1.0/";
					rdf.ChildNodes.Add(descriptionXmp);
					descriptionXmp.ParentNode = rdf;
				}

				FillXmpPart(descriptionXmp, xmlNameCache, documentInformation);


				// An existing pdfaExtension block is updated in place; otherwise the template adds
				// both the extension block and a separate identification block.
				if (isPdfA)
				{
                    XmlNode descriptionPDFAExtension = rdf.SelectSingleNode("rdf:Description", "xmlns:pdfaExtension", null);

                    if (descriptionPDFAExtension != null)
                    {
                        // A separate pdfaid block is removed so the pdfaid values end up only in
                        // the extension block, where FillPdfAExtensionPart writes them; the
                        // identity check keeps the block when one node declares both prefixes.
                        XmlNode descriptionPDFAid = rdf.SelectSingleNode("rdf:Description", "xmlns:pdfaid", null);
                        if (descriptionPDFAid != null)
                        {
							if (descriptionPDFAid != descriptionPDFAExtension)
							{
								rdf.ChildNodes.Remove(descriptionPDFAid);
							}
                        }
						FillPdfAExtensionPart(descriptionPDFAExtension, xmlNameCache);
                    }
                    else
                    {
                        // Formatting puts pdfaPart into {0} and pdfaConformance into {1}; with the
                        // constructor defaults, the identification block gets part 1 and
                        // conformance B.
                        string metaTemplate = PdfXmpMetadata.PdfAExtensionTemplate;
                        string metaTemplateData = string.Format(metaTemplate, pdfaPart, pdfaConformance);
                        // The formatted text, holding both Description elements, is added as one
                        // raw node under rdf:RDF.
                        descriptionPDFAExtension = new XmlRawNode(metaTemplateData);
                        rdf.ChildNodes.Add(descriptionPDFAExtension);
                        descriptionPDFAExtension.ParentNode = rdf;
                    }

				}

                // The rewrite starts here: the filter is dropped and the stream truncated, so the
                // new packet replaces everything that was read above.
                cosStream[PdfNames.Filter] = null;
                cosStream.InternalStream.SetLength(0);

				// The xpacket header is written as plain text before the XML, and the trailer is
				// written after it, so together they bracket the serialized tree.
				PdfTokenWriter.WriteText(cosStream.InternalStream, "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\r\n");

                // The XML declaration is omitted so the xpacket header stays first in the stream;
                // character checking is off, so document information text is written without
                // validation.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;
                settings.CheckCharacters = false;
                settings.OmitXmlDeclaration = true;
                XmlWriter metaDataWriter = System.Xml.XmlWriter.Create(cosStream.InternalStream, settings);
                xmpMetadata.Root.Save(metaDataWriter);
                // Flush pushes the buffered XML into the stream before the trailer is written;
                // without it the trailer could land ahead of the tree.
                metaDataWriter.Flush();

				PdfTokenWriter.WriteText(cosStream.InternalStream, "\r\n<?xpacket end=\"w\"?>");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Title, description and creator are rebuilt on every call: existing children are cleared
		/// and a single rdf:li is written, so an earlier value never survives beside the new one.
		/// Title and description use rdf:Alt with language x-default, creator uses rdf:Seq, and the
		/// description text comes from Subject.
		/// </summary>
		void FillDublinCorePart(XmlNode descriptionNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			XmlNode root = descriptionNode;

			// Title

            XmlNode title = root.SelectSingleNode("dc:title");
			if (title == null)
			{
                title = new XmlNode(nameCache.GetName("dc:title"));
				descriptionNode.ChildNodes.Add(title);
				title.ParentNode = descriptionNode;
			}
			// Clearing keeps the dc:title element, and so its position among its siblings, while
			// dropping any old rdf:Alt beneath it.
			title.ChildNodes.Clear();
            
			XmlNode titleAlt = new XmlNode(nameCache.GetName("rdf:Alt"));
			title.ChildNodes.Add(titleAlt);
			titleAlt.ParentNode = title;

            XmlNode titleLi = new XmlNode(nameCache.GetName("rdf:li"));
			titleAlt.ChildNodes.Add(titleLi);
			titleLi.ParentNode = titleAlt;

			titleLi.Attributes = new Dictionary<XmlName,string>();
            titleLi.Attributes[nameCache.GetName("xml:lang")] = "x-default";
			titleLi.Content = documentInformation.Title;


            // Description

            XmlNode description = root.SelectSingleNode("dc:description");
            if (description == null)
            {
                description = new XmlNode(nameCache.GetName("dc:description"));
                descriptionNode.ChildNodes.Add(description);
                description.ParentNode = descriptionNode;
            }
            // As with the title, the element stays and only its old alternatives are removed
            // before the Subject text is added.
            description.ChildNodes.Clear();

            XmlNode descriptionAlt = new XmlNode(nameCache.GetName("rdf:Alt"));
            description.ChildNodes.Add(descriptionAlt);
            descriptionAlt.ParentNode = description;

            XmlNode descriptionLi = new XmlNode(nameCache.GetName("rdf:li"));
            descriptionAlt.ChildNodes.Add(descriptionLi);
            descriptionLi.ParentNode = descriptionAlt;

            descriptionLi.Attributes = new Dictionary<XmlName, string>();
            descriptionLi.Attributes[nameCache.GetName("xml:lang")] = "x-default";
            descriptionLi.Content = documentInformation.Subject;

			// Keywords

			if (documentInformation.Keywords.Length > 0)
			{
				// dc:subject is touched only when Keywords is non-empty; with empty keywords, an
				// existing dc:subject is left exactly as it was.
				XmlNode subject = root.SelectSingleNode("dc:subject");
				if (subject == null)
				{
                    subject = new XmlNode(nameCache.GetName("dc:subject"));
					descriptionNode.ChildNodes.Add(subject);
					subject.ParentNode = descriptionNode;
				}
				subject.ChildNodes.Clear();
            
				XmlNode subjectBag = new XmlNode(nameCache.GetName("rdf:Bag"));
				subject.ChildNodes.Add(subjectBag);
				subjectBag.ParentNode = subject;

				// Keywords are split on commas and semicolons, and each part is trimmed: "pdf;
				// xmp, tags" gives the three items pdf, xmp and tags. Empty parts are kept, so
				// "a,,b" yields an empty rdf:li between a and b.
				String[] keywordParts = documentInformation.Keywords.Split(new char[]{',', ';'});
				for (int i=0; i < keywordParts.Length;i++)
				{
					// The titleLi variable is reused for these bag items; unlike the title, they
					// get no xml:lang attribute.
					titleLi = new XmlNode(nameCache.GetName("rdf:li"));
					subjectBag.ChildNodes.Add(titleLi);
					titleLi.ParentNode = subjectBag;
					titleLi.Content = keywordParts[i].Trim();
				}
			}

			// Author
            XmlNode author = root.SelectSingleNode("dc:creator");
			if (author == null)
			{
                author = new XmlNode(nameCache.GetName("dc:creator"));
				descriptionNode.ChildNodes.Add(author);
				author.ParentNode = descriptionNode;
			}
			author.ChildNodes.Clear();

            XmlNode creatorSeq = new XmlNode(nameCache.GetName("rdf:Seq"));
            author.ChildNodes.Add(creatorSeq);
            creatorSeq.ParentNode = author;

            // The creator sequence holds one rdf:li with the whole Author string; it is not split
            // the way keywords are.
            titleLi = new XmlNode(nameCache.GetName("rdf:li"));
            creatorSeq.ChildNodes.Add(titleLi);
            titleLi.ParentNode = creatorSeq;
            titleLi.Content = documentInformation.Author;
		}

        /// <summary>
        /// pdf:Keywords gets the unsplit keyword string and pdf:Producer gets the producer;
        /// existing elements have only their content replaced, so their attributes and position
        /// stay.
        /// </summary>
        void FillPdfPart(XmlNode descriptionNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode root = descriptionNode;

            // Keywords
            XmlNode keywords = root.SelectSingleNode("pdf:Keywords");
            if (keywords == null)
            {
                keywords = new XmlNode(nameCache.GetName("pdf:Keywords"));
                descriptionNode.ChildNodes.Add(keywords);
                keywords.ParentNode = descriptionNode;
            }
            keywords.Content = documentInformation.Keywords;

			// Producer
			XmlNode producer = root.SelectSingleNode("pdf:Producer");
			if (producer == null)
			{
                producer = new XmlNode(nameCache.GetName("pdf:Producer"));
				descriptionNode.ChildNodes.Add(producer);
				producer.ParentNode = descriptionNode;
			}
			producer.Content = documentInformation.Producer;
        }

        /// <summary>
        /// Creator goes to xmp:CreatorTool, and both dates pass through
        /// PdfValueConverter.ToXmpDate; the stored values are overwritten on each call, even when
        /// the elements already existed.
        /// </summary>
        void FillXmpPart(XmlNode descriptionNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode root = descriptionNode;
			// CreatorTool
			XmlNode creatorTool = root.SelectSingleNode("xmp:CreatorTool");
			if (creatorTool == null)
			{
                creatorTool = new XmlNode(nameCache.GetName("xmp:CreatorTool"));
                descriptionNode.ChildNodes.Add(creatorTool);
				creatorTool.ParentNode = descriptionNode;
			}
			creatorTool.Content = documentInformation.Creator;

			// CreationDate
			XmlNode creationDate = root.SelectSingleNode("xmp:CreateDate");
			if (creationDate == null)
			{
                creationDate = new XmlNode(nameCache.GetName("xmp:CreateDate"));
				descriptionNode.ChildNodes.Add(creationDate);
				creationDate.ParentNode = descriptionNode;
			}
			creationDate.Content = PdfValueConverter.ToXmpDate(documentInformation.CreationDate);

			// ModifyDate
			XmlNode modifyDate = root.SelectSingleNode("xmp:ModifyDate");
			if (modifyDate == null)
			{
                modifyDate = new XmlNode(nameCache.GetName("xmp:ModifyDate"));
				descriptionNode.ChildNodes.Add(modifyDate);
				modifyDate.ParentNode = descriptionNode;
			}
			modifyDate.Content = PdfValueConverter.ToXmpDate(documentInformation.ModifyDate);
        }

        /// <summary>
        /// Updates an extension block found in an existing packet: it declares the pdfaid,
        /// pdfaSchema and pdfaProperty prefixes on it, writes part and conformance as pdfaid
        /// children, and makes sure a pdfaExtension:schemas child exists, leaving the schema list
        /// under it as found.
        /// </summary>
        void FillPdfAExtensionPart(XmlNode descriptionNode, XmlNameCache nameCache)
        {
            AddNamespace(descriptionNode, "pdfaid", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            AddNamespace(descriptionNode, "pdfaSchema", "http://www.aiim.org/pdfa/ns/schema#", nameCache);
            AddNamespace(descriptionNode, "pdfaProperty", "http://www.aiim.org/pdfa/ns/property#", nameCache);

			AddContent(descriptionNode, "pdfaid:part", pdfaPart, nameCache);
			AddContent(descriptionNode, "pdfaid:conformance", pdfaConformance, nameCache);

			SelectSingleNodeOrCreate(descriptionNode, "pdfaExtension:schemas", nameCache);
        }

        /// <summary>
        /// Makes sure an rdf:Bag exists under schemas, then finds or appends one entry per schema
        /// in pdf, xmpMM, pdfaid order, mirroring the entries the template writes.
        /// </summary>
        void SetupExtensionSchemas(XmlNode schemas, XmlNameCache nameCache)
        {
			XmlNode schemasBag = SelectSingleNodeOrCreate(schemas, "rdf:Bag", nameCache);

			SetupPdfaSchema(schemasBag.ChildNodes, nameCache);
			SetupXmpSchema(schemasBag.ChildNodes, nameCache);
			SetupPdfaidSchema(schemasBag.ChildNodes, nameCache);
        }

        /// <summary>
        /// Finds the bag entry whose pdfaSchema:namespaceURI is the media management namespace or
        /// appends a new one, then overwrites its fields and makes sure the InstanceID property
        /// description exists.
        /// </summary>
        void SetupXmpSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
        {
            XmlNode descriptionSchema = SelectDescriptionNodeOrCreate(schemaItems,
                "pdfaSchema:namespaceURI",
                "http://ns.adobe.com/xap/1.0/mm/",
                nameCache);

            // Writing namespaceURI again changes nothing for a found entry but gives a newly
            // appended one the value the lookup matches on, so a later call finds it instead of
            // appending a duplicate.
            AddContent(descriptionSchema, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:prefix", "xmpMM", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:schema", "XMP Media Management Schema", nameCache);

			XmlNode schemaDescriptionProperty = SelectSingleNodeOrCreate(descriptionSchema, "pdfaSchema:property", nameCache);

			XmlNode schemaDescriptionPropertySeq = SelectSingleNodeOrCreate(schemaDescriptionProperty, "rdf:Seq", nameCache);

			// InstanceID property
            SetupProperty(schemaDescriptionPropertySeq.ChildNodes,
                "InstanceID",
                "internal",
                "UUID based identifier for specific incarnation of a document",
                "URI",
                nameCache);
        }

        /// <summary>
        /// Same pattern for the pdf schema entry, with the single Trapped property.
        /// </summary>
        void SetupPdfaSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
        {
            XmlNode descriptionSchema = SelectDescriptionNodeOrCreate(schemaItems, 
                "pdfaSchema:namespaceURI",
                "http://ns.adobe.com/pdf/1.3/",
                nameCache);

            AddContent(descriptionSchema, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:prefix", "pdf", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:schema", "Adobe PDF Schema", nameCache);

            XmlNode schemaDescriptionProperty = SelectSingleNodeOrCreate(descriptionSchema, "pdfaSchema:property", nameCache);

            XmlNode schemaDescriptionPropertySeq = SelectSingleNodeOrCreate(schemaDescriptionProperty, "rdf:Seq", nameCache);

			// Trapped property
            SetupProperty(schemaDescriptionPropertySeq.ChildNodes,
                "Trapped",
                "internal",
                "A name object indicating whether the document has been modified to include trapping information",
                "Text",
                nameCache);
        }

        /// <summary>
        /// Same pattern for the pdfaid schema; the part, amd and conformance properties are each
        /// matched by name, so a repeated call updates them rather than duplicating them.
        /// </summary>
        void SetupPdfaidSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
        {
            XmlNode descriptionSchema = SelectDescriptionNodeOrCreate(schemaItems,
                "pdfaSchema:namespaceURI",
                "http://www.aiim.org/pdfa/ns/id/",
                nameCache);

            AddContent(descriptionSchema, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:prefix", "pdfaid", nameCache);
            AddContent(descriptionSchema, "pdfaSchema:schema", "PDF/A ID Schema", nameCache);

            XmlNode schemaDescriptionProperty = SelectSingleNodeOrCreate(descriptionSchema, "pdfaSchema:property", nameCache);

            XmlNode schemaDescriptionPropertySeq = SelectSingleNodeOrCreate(schemaDescriptionProperty, "rdf:Seq", nameCache);

			// part property
            SetupProperty(schemaDescriptionPropertySeq.ChildNodes,
                "part",
                "internal",
				"Part of PDF/A standard",
				"Integer",
				nameCache);

			// amd property
            SetupProperty(schemaDescriptionPropertySeq.ChildNodes,
				"amd",
                "internal",
				"Amendment of PDF/A standard",
                "Text",
                nameCache);

			// conformance property
            SetupProperty(schemaDescriptionPropertySeq.ChildNodes,
                "conformance",
                "internal",
                "Conformance level of PDF/A standard",
                "Text",
                nameCache);
        }

        /// <summary>
        /// Property entries are keyed by pdfaProperty:name: an entry with that name is reused,
        /// otherwise a new rdf:li is appended, and then all four fields are written.
        /// </summary>
        void SetupProperty(List<XmlNode> propertyItems, string name, string category, string description, string valueType, XmlNameCache nameCache)
        {
            XmlNode schemaContainer = SelectDescriptionNodeOrCreate(propertyItems,
                "pdfaProperty:name",
                name,
                nameCache);

            AddContent(schemaContainer, "pdfaProperty:category", category, nameCache);
            AddContent(schemaContainer, "pdfaProperty:description", description, nameCache);
            AddContent(schemaContainer, "pdfaProperty:name", name, nameCache);
            AddContent(schemaContainer, "pdfaProperty:valueType", valueType, nameCache);
        }

		/// <summary>
		/// Linear search: returns the first item whose child nodeName has content equal to content,
		/// using ordinal, case-sensitive string equality, and appends a new entry otherwise. For
		/// example, with entries named part and amd, a search for conformance matches neither and
		/// adds a third.
		/// </summary>
		XmlNode SelectDescriptionNodeOrCreate(List<XmlNode> items, string nodeName, string content, XmlNameCache nameCache)
		{
			XmlNode descriptionSchema = null;
			for (int s = 0; s < items.Count; s++)
			{
				XmlNode node = items[s];
				var nameNode = node.SelectSingleNode(nodeName);
				if (nameNode != null && nameNode.Content == content)
				{
					descriptionSchema = items[s];
					break;
				}
			}
			if (descriptionSchema == null)
			{
				descriptionSchema = CreateDescriptionNode(items, nameCache);
			}
			return descriptionSchema;
		}

		/// <summary>
		/// The new rdf:li with parseType Resource is appended to the end of items; because items is
		/// the ChildNodes list of a bag or sequence, the node joins the tree directly.
		/// </summary>
		XmlNode CreateDescriptionNode(List<XmlNode> items, XmlNameCache nameCache)
		{
			XmlNode listItem = new XmlNode(nameCache.GetName("rdf:li"));
			listItem.Attributes[nameCache.GetName( "rdf:parseType")] = "Resource";
			items.Add(listItem);
			return listItem;
		}

        /// <summary>
        /// Created nodes get no ParentNode set here, unlike the nodes built in UpdateFromDocumentInformation.
        /// </summary>
        XmlNode SelectSingleNodeOrCreate(XmlNode parentNode, string nodeName, XmlNameCache nameCache)
        {
            XmlNode createNode = parentNode.SelectSingleNode(nodeName);
            if (createNode == null)
            {
                // The node name serves both as the lookup path and as the new element's qualified
                // name, so it must be a single prefixed name such as rdf:Bag.
                createNode = new XmlNode(nameCache.GetName(nodeName));
                parentNode.ChildNodes.Add(createNode);
            }
            return createNode;
        }

		/// <summary>
		/// Find-or-create, then overwrite the content; repeated calls with the same name update one
		/// element instead of adding siblings.
		/// </summary>
		XmlNode AddContent(XmlNode parentNode, string nodeName, string content, XmlNameCache nameCache)
		{
			XmlNode newOrExistingNode = SelectSingleNodeOrCreate(parentNode, nodeName, nameCache);
			newOrExistingNode.Content = content;
			return newOrExistingNode;
		}

        /// <summary>
        /// Expects node.Attributes to be non-null. Either way the final value of xmlns:prefix is
        /// namespaceUri; the comparison only skips a write when the value already matches.
        /// </summary>
        void AddNamespace(XmlNode node, string prefix, string namespaceUri, XmlNameCache nameCache)
        {
            XmlName xmlns = nameCache.GetName("xmlns:" + prefix);
            if (node.Attributes.ContainsKey(xmlns))
            {
                string namespaceValue = node.Attributes[xmlns];
                if (namespaceValue != namespaceUri)
                {
                    node.Attributes[xmlns] = namespaceUri;
                }
            }
            else
            {
                node.Attributes[xmlns] = namespaceUri;
            }
        }

		/// <summary>
		/// Shared by every writer: the Metadata setter and UpdateFromDocumentInformation both
		/// truncate and rewrite its InternalStream.
		/// </summary>
		PdfCosStream cosStream;
		/// <summary>
		/// Set from outside through IsPdfA; the public constructor leaves it false, so PDF/A blocks
		/// are added only after a caller sets it.
		/// </summary>
		bool isPdfA;
		string pdfaPart;
		string pdfaConformance;

		/// <summary>
		/// Holds the full extension block for the pdf, xmpMM and pdfaid schemas plus a separate
		/// identification block; the two format placeholders must stay in this order to match
		/// UpdateFromDocumentInformation.
		/// </summary>
		private const string PdfAExtensionTemplate = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"" + 
		    "    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"" +
		    "    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n" +
		    "<pdfaExtension:schemas>\r\n" +
		    "   <rdf:Bag>\r\n" +
		    "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n" +
		    "         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n" +
		    "         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n" +
		    "         <pdfaSchema:property>\r\n" +
		    "            <rdf:Seq>\r\n" +
		    "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
		    "                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n" +
		    "                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n" +
		    "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
		    "               </rdf:li>\r\n" +
		    "            </rdf:Seq>\r\n" +
		    "         </pdfaSchema:property>\r\n" +
		    "      </rdf:li>\r\n" +
		    "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n" +
		    "         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n" +
		    "         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n" +
		    "         <pdfaSchema:property>\r\n" +
		    "            <rdf:Seq>\r\n" +
		    "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
		    "                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n" +
		    "                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n" +
		    "                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n" +
		    "               </rdf:li>\r\n" +
		    "            </rdf:Seq>\r\n" +
		    "         </pdfaSchema:property>\r\n" +
		    "      </rdf:li>\r\n" +
		    "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n" +
		    "         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n" +
		    "         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n" +
		    "         <pdfaSchema:property>\r\n" +
		    "            <rdf:Seq>\r\n" +
		    "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
		    "                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n" +
		    "                  <pdfaProperty:name>part</pdfaProperty:name>\r\n" +
		    "                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n" +
		    "               </rdf:li>\r\n" +
		    "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
		    "                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n" +
		    "                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n" +
		    "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
		    "               </rdf:li>\r\n" +
		    "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
		    "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
		    "                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n" +
		    "                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n" +
		    "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
		    "               </rdf:li>\r\n" +
		    "            </rdf:Seq>\r\n" +
		    "         </pdfaSchema:property>\r\n" +
		    "      </rdf:li>\r\n" +
		    "   </rdf:Bag>\r\n" +
		    "</pdfaExtension:schemas>\r\n" +
		    "</rdf:Description>\r\n" +
		    "<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n" +
		    "    <pdfaid:part>{0}</pdfaid:part>\r\n" +
		    "    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n" +
		    "</rdf:Description>\r\n";
	}
}
