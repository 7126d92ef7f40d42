/*
 * Loads a PDF from a stream through a PdfFileReader held in parser, extracts content from it, and
 * writes documents back out. The constructors call Open or one of its variants first; catalog,
 * info and securityHandler are then copied from the reader, and every extraction method goes back
 * to the reader for pages, outlines and names. Extraction rewrites destinations that point at page
 * objects into zero-based page numbers. Saving has three paths: Save writes a full file,
 * SaveIncrementally appends a section to the end of the stream, and BeginSave followed by EndSave
 * writes one section in two steps. Each path numbers objects first, then writes them, the
 * cross-reference data and the trailer. previousStartXref holds the source's startxref, negated
 * when the source used an xref stream, and that sign picks table or stream output for incremental
 * sections.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core
{
	/// <summary>
	/// Represents PDF file.
	/// </summary>
	public class PdfFile
	{
		#region Public methods

		/// <summary>
		/// Initializes a new instance of PdfFile class and loads data from the specified stream.
		/// Use this constructor to load encrypted Pdf files with RC4, AES-128 and AES-256 algorithms.
		/// </summary>
		/// <param name="stream">A stream that contains file data. The file data in the stream can be wrapped in PDF document or in PDF Portable Collection.</param>
		/// <param name="password">A password to encrypt the file or null if no password is required to encrypt the file. If the specified non null password was used to encrypt the file then it will be used as document-open (user) password and as master (owner) password.</param>
		public PdfFile(Stream stream, string password)
		{
			// Open must run first because it creates the parser that the next three lines read
			// from. When the cross references can be neither read nor rebuilt, Open loads nothing,
			// and these fields get whatever the reader holds at that point.
			this.Open(stream, password);
			
			this.catalog      = this.parser.Catalog;
			this.info      = this.parser.Information;
			this.securityHandler = this.parser.SecurityHandler;
			// The generator is used later by Save, for the SaveContext value and for the
			// object-stream writer's context.
			this.random    = this.CreateRandom();
		}

		/// <summary>
		/// Initializes a new instance of PdfFile class and loads data from the specified stream.
		/// Use this constructor to load non encrypted documents or documents that have been encrypted with non standard encryption algorithm.
		/// </summary>
		/// <param name="stream">A stream that contains file data. The file data in the stream can be wrapped in PDF document or in PDF Portable Collection.</param>
		public PdfFile(Stream stream) : this(stream, null) { }

		/// <summary>
		/// Builds an empty document: a Pages node with Count 0 under a catalog marked as version
		/// 1.4. parser is left unset, so on this instance only the members that use catalog, info
		/// and random apply, such as the save paths.
		/// </summary>
		internal PdfFile()
		{
			PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();
			pages[PdfNames.Type]  = PdfNames.Pages;
			pages[PdfNames.Count] = new PdfCosNumber((double)0);
			
			this.catalog = new PdfCatalogDictionary();
			this.catalog[PdfNames.Type]    = PdfNames.Catalog;
			// The version is stored as a name with its leading slash; WriteHeader removes the
			// first character to get "1.4".
			this.catalog[PdfNames.Version] = new PdfCosName("/1.4");
			this.catalog[PdfNames.Pages]   = pages;

			this.random = this.CreateRandom();
		}

		internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
		{
			try
			{
				if(features != null)
				{
					// OpenWithFeatures returns the source's startxref, negated when the source
					// used an xref stream. Storing it here is what lets later incremental saves
					// add Prev and pick a table or a stream.
					this.previousStartXref = this.OpenWithFeatures(stream, password, features);
				}
				else
				{
					// With no feature set, the whole catalog and the document information are
					// loaded eagerly.
					this.OpenAndLoadAll(stream, password);
				}
			}
			catch(PdfInvalidPasswordException)
			{
				// Password, encryption and invalid-data exceptions are rethrown unchanged so
				// callers can catch them by type. Without these clauses the general catch below
				// would wrap them.
				throw;
			}
			catch(PdfEncryptionException)
			{
				throw;
			}
			catch(PdfInvalidDataException)
			{
				throw;
			}
			catch(Exception ex)
			{
				// Every other failure is wrapped in a PdfException, with the original exception
				// kept as the inner one.
				throw new PdfException("Cannot load PDF file.", ex);
			}
			
			this.catalog      = this.parser.Catalog;
			this.info      = this.parser.Information;
			this.securityHandler = this.parser.SecurityHandler;
			this.random    = this.CreateRandom();
		}
		
		/// <summary>
		/// Returns encryption type and key length in bits for the file which is encrypted using standard encryption. Key length is 0 for non encrypted documents or if non standard algorithm was used to encrypt this file.
		/// </summary>
		/// <param name="stream">A stream that contains file data.</param>
		/// <param name="keySize">Encryption key length in bits which was used to encrypt this file or 0 if this file is not encrypted using standard encryption.</param>
		public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
		{
			PdfEncryptionAlgorithm retValue = PdfEncryptionAlgorithm.None;
			keySize = 0;
				
			// The start position is used as the origin when the cross references have to be
			// rebuilt, and it is restored before returning.
			long position = stream.Position;

			PdfFileReader ip = new PdfFileReader(stream);
			bool ok = ip.ReadCrossReferences();
			if(!ok)
			{
				ok = ip.RebuildCrossReferences(position);
			}

			if(ok)
			{
				// The result of this check is ignored. Only the reader's SecurityHandler is
				// inspected afterward to classify the encryption.
				ip.CheckPassword(String.Empty, 0);
			}
			
			// The stream is rewound to where the caller left it, whether or not parsing succeeded.
			stream.Position = position;

			// A null handler leaves the result as None with keySize 0.
			if(ip.SecurityHandler != null)
			{
				// A PdfNoSecurityHandler handler is reported as no encryption.
				if(ip.SecurityHandler is PdfNoSecurityHandler)
				{
					retValue = PdfEncryptionAlgorithm.None;
				}
				else if(ip.SecurityHandler is PdfRc4SecurityHandler)
				{
					retValue = PdfEncryptionAlgorithm.RC4;
					keySize = (ip.SecurityHandler as PdfRc4SecurityHandler).KeySize;
				}
				else if(ip.SecurityHandler is PdfAesSecurityHandler)
				{
					retValue = PdfEncryptionAlgorithm.AES;
					keySize = (ip.SecurityHandler as PdfAesSecurityHandler).KeySize;
				}
				else
				{
					// Handlers other than RC4 and AES are reported as Unknown, and keySize stays
					// 0.
					retValue = PdfEncryptionAlgorithm.Unknown;
				}
			}
			
			return retValue;
		}

		/// <summary>
		/// Gets whether the file is encrypted.
		/// </summary>
		/// <param name="stream">A stream that contains file data.</param>
		/// <returns>true, if file data is encrypted, false otherwise.</returns>
		public static bool IsPdfFileEncrypted(Stream stream)
		{
			int keySize = 0;
			// Any result other than None counts as encrypted, Unknown included.
			return (PdfFile.GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None);
		}
		
		/// <summary>
		/// Gets whether the specified document-open (user) password is correct for the specified encrypted file.
		/// </summary>
		/// <param name="stream">A stream that contains file data.</param>
		/// <param name="password">A document-open (user) password. If an empty password is specified then it will be checked as document-open (user) password.</param>
		public static bool IsPdfFileUserPassword(Stream stream, string password)
		{
			// Mode 1 asks the reader to check the password as the document-open (user) password.
			return PdfFile.CheckPassword(stream, password, 1);
		}
		
		/// <summary>
		/// Gets whether the specified master (owner) password is correct for the specified encrypted file.
		/// </summary>
		/// <param name="stream">A stream that contains file data.</param>
		/// <param name="password">A master (owner) password. If an empty password is specified then it will be checked as a master (owner) password.</param>
		public static bool IsPdfFileOwnerPassword(Stream stream, string password)
		{
			// Mode 2 asks the reader to check the password as the master (owner) password.
			return PdfFile.CheckPassword(stream, password, 2); 
		}

        /// <summary>
        /// Probes the stream without keeping a PdfFile. It returns false when the cross references
        /// can be neither read nor rebuilt, and it always restores the stream position.
        /// </summary>
        private static bool CheckPassword(Stream stream, string password, int mode)
        {
            bool passwordValid = false;

            long position = stream.Position;

            PdfFileReader ip = new PdfFileReader(stream);
            bool crossReferencesRead = ip.ReadCrossReferences();
            if (!crossReferencesRead)
            {
                crossReferencesRead = ip.RebuildCrossReferences(position);
            }

            if (crossReferencesRead)
            {
                passwordValid = ip.CheckPassword(password, mode);
            }

            stream.Position = position;

            return passwordValid;
        }
		
		/// <summary>
		/// Returns COS object count.
		/// </summary>
		public int GetCosObjectCount()
		{
			// The count is the length of the xref table, so it covers every slot up to the highest
			// object number, including slots with no entry.
			return this.parser.XrefTable.Length;
		}

		/// <summary>
		/// Gets COS object by the specified object number.
		/// </summary>
		/// <param name="objectNumber">COS object number.</param>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber)
		{
			PdfCosObject retValue = null;
			
			// Numbers at or past the table length, and slots with no entry, return null.
			if(objectNumber < this.parser.XrefTable.Length)
			{
				XrefEntry tn = this.parser.XrefTable[objectNumber];
				if(tn != null)
				{
					// A loaded object is cached on its xref entry, so later calls return the same
					// instance without parsing again.
					if(tn.LoadedObject != null)
					{
						retValue = tn.LoadedObject;
					}
					else
					{
						// Objects are looked up here with generation 0 only.
						PdfCosReference rn = new PdfCosReference((int)objectNumber, 0);
						retValue = this.parser.LoadReferencedObject(rn, this.securityHandler);
						tn.LoadedObject = retValue;
					}
				}
			}
			
			return retValue;
		}

		/// <summary>
		/// Returns document information.
		/// </summary>
		public PdfDocumentInformation ExtractDocumentInformation()
		{
			PdfDocumentInformation retValue = null;
			
			// Returns null when the file has no Info dictionary.
			if(this.info != null)
			{
				retValue = new PdfDocumentInformation(this.info);
			}

			return retValue;
		}

		/// <summary>
		/// Returns content of the specified page.
		/// </summary>
		/// <param name="pageNumber">A page number from 0 to PageCount-1.</param>
		public PdfPageContent ExtractPageContent(int pageNumber)
		{
			return this.ExtractPageContent(pageNumber, null);
		}

		/// <summary>
		/// Returns content of the specified page.
		/// </summary>
		/// <param name="pageNumber">A page number from 0 to PageCount-1.</param>
		/// <param name="clipRectangle">A rectangle that defines the clip area of page content.</param>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle)
		{
			PdfCosDictionary page = this.parser.LoadPage(pageNumber);

			if(clipRectangle != null)
			{
				// The clip is placed relative to the CropBox, or to the MediaBox when the page has
				// no CropBox.
				PdfCosArray boxArray = page[PdfNames.CropBox] as PdfCosArray;
				if(boxArray == null)
				{
					boxArray = page[PdfNames.MediaBox] as PdfCosArray;
				}
				
				double pleft   = boxArray.GetElementAsNumber(0);
				double pbottom = boxArray.GetElementAsNumber(1);
				double pright  = boxArray.GetElementAsNumber(2);
				double ptop    = boxArray.GetElementAsNumber(3);

				// The rotation is normalized into 0..359, negative values included. For example,
				// -90 % 360 is -90, adding 360 gives 270, and 270 % 360 stays 270.
				int rotation = (page.GetIntValue(PdfNames.Rotate, 0) % 360 + 360) % 360;

				// The clip's top-left corner and its far corner (Left+Width, Top+Height) are both
				// converted from the caller's coordinates into PDF user space using the page box
				// and the rotation.
				PdfPoint point1 = PageCoordinateHelper.UnnormalizedUserToUser(new PdfPoint(clipRectangle.Left, clipRectangle.Top), pleft, pbottom, pright, ptop, rotation);
				PdfPoint point2 = PageCoordinateHelper.UnnormalizedUserToUser(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), pleft, pbottom, pright, ptop, rotation);

				PdfStandardRectangle rect = new PdfStandardRectangle(point1.X, point1.Y, point2.X, point2.Y);
				// The page dictionary's CropBox is overwritten with the converted clip, so
				// PdfPageContent is built over that area only.
				page[PdfNames.CropBox] = rect.Boundary;
			}

			PdfPageContent retValue = new PdfPageContent(page);
			
			return retValue;
		}
		
		/// <summary>
		/// Extracts optional content groups that are defined in page resources dictionary's properties dictionary, i.e. optional content groups that are marked for use.
		/// </summary>
		/// <param name="pageNumber">A page number from 0 to PageCount-1.</param>
		/// <returns>An array of optional content group names or null if optional content groups are not marked for use.</returns>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			PdfCosDictionary page = this.parser.LoadPage(pageNumber, true, false);
			
			List<string> retValueList = new List<string>();
			PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
			if(resources != null)
			{
				PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
				if(properties != null)
				{
					string[] keys = properties.Keys;
					foreach(string key in keys)
					{
						PdfCosDictionary ocgDictionary = properties[key] as PdfCosDictionary;
						if(ocgDictionary != null)
						{
							string ocgType = ocgDictionary.GetKeyValueAsString(PdfNames.Type, "");
							// Only property entries whose Type is /OCG are collected. An entry
							// with no Name contributes an empty string.
							if(ocgType == "/OCG")
							{
								string ocgName = ocgDictionary.GetKeyValueAsString(PdfNames.Name, "");
								retValueList.Add(ocgName);
							}
						}
					}
				}
			}

			// Returns null rather than an empty array when no group was found.
			if(retValueList.Count > 0)
			{
				return retValueList.ToArray();
			}
			
			return null;
		}

		/// <summary>
		/// Extracts optional content group that is defined in page resources dictionary's properties dictionary by the specified name.
		/// </summary>
		/// <param name="pageNumber">A page number from 0 to PageCount-1.</param>
		/// <param name="ocgName">A name of the optional content group.</param>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent retValue = null;
			PdfCosDictionary page = this.parser.LoadPage(pageNumber);
			
			PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;

			// /Contents can be a single stream or an array of streams. A single stream is wrapped
			// in an array so one loop handles both forms.
			if(contents == null)
			{
				PdfCosStream contentsAsStream = page[PdfNames.Contents] as PdfCosStream;

				if(contentsAsStream != null)
				{
					contents = new PdfCosArray();
					contents.Add(contentsAsStream);
				}
			}
			
			if(contents != null)
			{
				OptionalContentGroupExtractor cph = new OptionalContentGroupExtractor();
				cph.OptionalContentGroupName = ocgName;
				cph.Context = page;
				
				// here parse content streams
				for(int i = 0; i < contents.Length; i++)
				{
					PdfCosStream content = contents[i] as PdfCosStream;
					
					if(content != null)
					{
						// The raw stream position is saved and restored around parsing, so later
						// reads of this content start where they did before.
						long position = content.InternalStream.Position;
						cph.ParseContent(content.DecodedStream, false, false);
						content.InternalStream.Position = position;
					}
				}
				
				// HandleEndParsing is called once, after every content stream has been parsed, so
				// the extractor can finish its output.
				cph.HandleEndParsing();

				// When the group produced no content, the method returns null.
				if(cph.ContentStream.Length > 0)
				{
					cph.ContentStream.Position = 0;
					PdfCosStream content = new PdfCosStream();
					// The extracted operators are stored Flate-compressed, and the Filter entry is
					// set to match.
					content.InternalStream = StreamFilters.FlateEncode(cph.ContentStream);
					content[PdfNames.Filter] = PdfNames.FlateDecode;
					
					// The returned page is a new dictionary that uses the extractor's resources
					// and copies MediaBox, CropBox and Rotate from the source page.
					PdfCosDictionary newPage = new PdfCosDictionary();
					
					newPage[PdfNames.Contents]  = content;
					newPage[PdfNames.Resources] = cph.Resources;
					newPage[PdfNames.MediaBox]  = page[PdfNames.MediaBox];
					newPage[PdfNames.CropBox]   = page[PdfNames.CropBox];
					newPage[PdfNames.Rotate]    = page[PdfNames.Rotate];
					
					retValue = new PdfPageOptionalContent(newPage);
				}
			}
			
			return retValue;
		}

		/// <summary>
		/// Returns content of the specified page range.
		/// </summary>
		/// <param name="fromPage">A zero based page number from which content starts.</param>
		/// <param name="toPage">A zero based page number on which content ends.</param>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage)
		{
			List<PdfPageContent> retPages = new List<PdfPageContent>();

			// Both bounds are inclusive. If toPage is less than fromPage, the result is an empty
			// array.
			for(int i = fromPage; i <= toPage; i++)
			{
				PdfPageContent page = this.ExtractPageContent(i);
				retPages.Add(page);
			}
			
			return retPages.ToArray();
		}
		
		/// <summary>
		/// Returns the specified page of the file.
		/// </summary>
		/// <param name="pageNumber">A zero based page number.</param>
		public PdfPage ExtractPage(int pageNumber) 
		{
			return this.LoadPage(pageNumber, false);
		}

		/// <summary>
		/// Returns information for the specified page of the file.
		/// </summary>
		/// <param name="pageNumber">A zero based page number.</param>
		public PdfPageInfo ExtractPageInfo(int pageNumber)
		{
			PdfCosDictionary page = this.parser.LoadPage(pageNumber, false, false);

			PdfPageInfo retValue = new PdfPageInfo(page);				
			
			return retValue;
		}

        internal PdfPage LoadPage(int pageNumber, bool graphics)
        {
            // The order of these steps matters. Annotations are loaded before links are rewritten,
            // because the rewrite walks page.Annotations. Fields are matched to widgets using the
            // document AcroForm, and optional content is checked against the document's
            // properties.
            PdfCosDictionary pageAsCosDictionary = this.parser.LoadPage(pageNumber, true, graphics);
            PdfPage retPage = new PdfPage(pageAsCosDictionary as PdfCosDictionaryContainer, true, true, true);
            retPage.LoadAnnotations();
            this.ConvertLinkDestinationsToPageNumbers(retPage); // update links and GoTo actions destinations - fix page Refs
            retPage.LoadFieldsFromWidgets(this.parser.AcroForm);
            retPage.CheckOptionalContentGroups(this.parser.OptionalContentProperties);
            return retPage;
        }

		/// <summary>
		/// For each link annotation, a direct destination whose first element references a page
		/// object is rewritten to that page's zero-based index and wrapped in a
		/// PdfPageNumberDestination. Links without a direct destination get the same treatment for
		/// their GoTo action's destination. For example, a reference to the object of the third
		/// page becomes the number 2.
		/// </summary>
		private void ConvertLinkDestinationsToPageNumbers(PdfPage page)
		{
			for(int i = 0; i < page.Annotations.Count; i++)
			{
				if(page.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation link = page.Annotations[i] as PdfLinkAnnotation;
					PdfPageDirectDestination pdd = link.Destination as PdfPageDirectDestination;
					if(pdd != null)
					{
						// Element 0 of a destination array is the target page. Anything other than
						// a reference there is left unchanged.
						PdfCosReference pr = pdd.DestinationArray[0] as PdfCosReference;
						if(pr != null)
						{
							int pn = this.parser.IndexOfPage(pr.ObjectNumber);
							// A negative index means the reference is not a known page, so the
							// destination keeps its original form.
							if(pn >= 0)
							{
								// The array is changed in place before it is wrapped, so the new
								// destination sees the page number.
								pdd.DestinationArray[0] = new PdfCosNumber(pn);
								PdfPageNumberDestination pnd = new PdfPageNumberDestination(pdd.DestinationArray);
								link.Destination = pnd;
								pdd = null;
							}
						}
					}
					else
					{
						PdfGoToAction gta = link.Action as PdfGoToAction;
						if(gta != null)
						{
							pdd = gta.Destination as PdfPageDirectDestination;
							if(pdd != null)
							{
								PdfCosReference pr = pdd.DestinationArray[0] as PdfCosReference;
								if(pr != null)
								{
									int pn = this.parser.IndexOfPage(pr.ObjectNumber);
									if(pn >= 0)
									{
										pdd.DestinationArray[0] = new PdfCosNumber(pn);
										PdfPageNumberDestination pnd = new PdfPageNumberDestination(pdd.DestinationArray);
										gta.Destination = pnd;
										pdd = null;
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Extracts document's JavaScript fragments.
		/// </summary>
		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments() 
		{
			// The JavaScript entries must be loaded into the catalog before the collection is
			// built from it.
			this.parser.LoadJavaScript();
			PdfJavaScriptBlockCollection javaScriptBlocks = new PdfJavaScriptBlockCollection(this.catalog);
			return javaScriptBlocks;
		}

		/// <summary>
		/// Extracts a collection of named destinations.
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations() 
		{
			return this.ExtractNamedDestinations(false);
		}
		
		/// <summary>
		/// Extracts a collection of named destinations.
		/// </summary>
		/// <param name="enableFastLookup">Specify true to enable fast search among main collection items. Use this option for extremely large collection or of fast searching of named destinations is required.</param>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup) 
		{
			// The names tree is loaded into the catalog first, then each direct page destination
			// is rewritten to a page number as in ConvertLinkDestinationsToPageNumbers.
			this.parser.LoadNamedDestinations();
			PdfNamedDestinationCollection dests = new PdfNamedDestinationCollection(this.catalog, enableFastLookup);
			
			for(int i = 0; i < dests.Count; i++)
			{
				PdfPageDirectDestination pdd = dests[i].Destination as PdfPageDirectDestination;
				if(pdd != null)
				{
					PdfCosReference pr = pdd.DestinationArray[0] as PdfCosReference;
					if(pr != null)
					{
						int pn = this.parser.IndexOfPage(pr.ObjectNumber);
						if(pn >= 0)
						{
							pdd.DestinationArray[0] = new PdfCosNumber(pn);
							PdfPageNumberDestination pnd = new PdfPageNumberDestination(pdd.DestinationArray);
							dests[i].Destination = pnd;
							pdd = null;
						}
					}
				}
			}
			
			return dests;
		}
		
		/// <summary>
		/// Extracts file attachments.
		/// </summary>
		public PdfDocumentFileAttachmentCollection ExtractFileAttachments() 
		{
			this.parser.LoadEmbeddedFiles();
			PdfDocumentFileAttachmentCollection fileAttachments = new PdfDocumentFileAttachmentCollection(this.catalog);
			return fileAttachments;
		}
		
		/// <summary>
		/// Returns document outlines.
		/// </summary>
		public PdfOutlineItemCollection ExtractOutlines() 
		{
			// A temporary PdfFixedDocument supplies the Outline collection to fill. The
			// collection's Document is cleared before returning, so it is not tied to that
			// temporary document.
			PdfFixedDocument pd = new PdfFixedDocument();

			PdfCosDictionary outlines = this.parser.LoadOutlines();
			if(outlines != null)
			{
				// Only the first top-level item is taken. LoadOutlineItems reaches the rest by
				// following Next links.
				PdfCosDictionary outlineItem = outlines[PdfNames.First] as PdfCosDictionary;
				this.LoadOutlineItems(outlineItem, pd.Outline);
			}

			PdfOutlineItemCollection ret = pd.Outline;
			ret.Document = null;
			pd = null;

			return ret;
		}
		
		/// <summary>
		/// Walks the siblings through their /Next links and recurses into each item's /First child.
		/// The recursion depth therefore equals the nesting depth of the outline. Page references
		/// in an item's destination, or in its GoTo action's destination, are rewritten to page
		/// numbers.
		/// </summary>
		private void LoadOutlineItems(PdfCosDictionary itemDictionary, PdfOutlineItemCollection items)
		{
			while(itemDictionary != null)
			{
				// Next is read before the item is built, so the walk does not depend on anything
				// the item's construction does.
				PdfCosDictionary next = itemDictionary[PdfNames.Next] as PdfCosDictionary;

				PdfOutlineItem outlineItem = new PdfOutlineItem(itemDictionary);
				items.Add(outlineItem);

				PdfPageDirectDestination pdd = outlineItem.Destination as PdfPageDirectDestination;
				if(pdd != null)
				{
					PdfCosReference pr = pdd.DestinationArray[0] as PdfCosReference;
					if(pr != null)
					{
						int pn = this.parser.IndexOfPage(pr.ObjectNumber);
						if(pn >= 0)
						{
							pdd.DestinationArray[0] = new PdfCosNumber(pn);
							PdfPageNumberDestination pnd = new PdfPageNumberDestination(pdd.DestinationArray);
							outlineItem.Destination = pnd;
							pdd = null;
						}
					}
				}
				else
				{
					PdfGoToAction gta = outlineItem.Action as PdfGoToAction;
					if(gta != null)
					{
						pdd = gta.Destination as PdfPageDirectDestination;
						if(pdd != null)
						{
							PdfCosReference pr = pdd.DestinationArray[0] as PdfCosReference;
							if(pr != null)
							{
								int pn = this.parser.IndexOfPage(pr.ObjectNumber);
								if(pn >= 0)
								{
									pdd.DestinationArray[0] = new PdfCosNumber(pn);
									PdfPageNumberDestination pnd = new PdfPageNumberDestination(pdd.DestinationArray);
									gta.Destination = pnd;
									pdd = null;
								}
							}
						}
					}
				}

				// Children are loaded into the item's own Items collection before the walk moves
				// on to the next sibling.
				this.LoadOutlineItems(itemDictionary[PdfNames.First] as PdfCosDictionary, outlineItem.Items);
				itemDictionary = next;
			}
		}
		#endregion
		
		#region Internal methods
		
		internal PdfCatalogDictionary Catalog
		{
			get { return this.catalog; }
		}
		
		/// <summary>
		/// Settable so the document information can be replaced before a save, which writes
		/// whatever this field holds.
		/// </summary>
		internal PdfCosDictionaryContainer Info
		{
			get { return this.info; }
			set { this.info = value; }
		}

		internal PdfCosDictionaryContainer EncryptDictionary
		{
			get { return this.encryptDictionary; }
			set { this.encryptDictionary = value; }
		}

		internal PdfFileReader Parser
		{
			get { return this.parser; }
			set { this.parser = value; }
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Returns the security handler of the file.
		/// </summary>
		public PdfSecurityHandler SecurityHandler
		{
			get { return this.securityHandler; }
		}

		/// <summary>
		/// Returns document's page count.
		/// </summary>
		public int PageCount
		{
			get { return this.parser.PageCount; }
		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// Builds a seed by multiplying the current ticks by each nonzero GUID byte. Zero bytes are
		/// skipped so the product does not collapse to 0. In the default unchecked context the
		/// product wraps on overflow. The low and high 32-bit halves are then added to form the
		/// seed.
		/// </summary>
		private Random CreateRandom()
		{
			byte[] guidArray = Guid.NewGuid().ToByteArray();
			long ticks = DateTime.Now.Ticks;
			int index;
			for(index = 0; index < guidArray.Length; index++)
			{
				if(guidArray[index] != 0)
				{
					ticks = ticks * guidArray[index];
				}
			}

			int key1 = unchecked((int)ticks);
			int key = unchecked((int)((ticks >> 32) & 0xFFFFFFFF));

			Random ret = new Random(key1 + key);
			return ret;
		}
		
		private void OpenAndLoadAll(Stream stream, string password)
		{
			// Open sets up the reader. The whole catalog and the document information are then
			// loaded, and FinishLoading runs last.
			this.Open(stream, password);
			this.parser.LoadWholeCatalog();
			this.parser.LoadDocumentInformation();
			this.parser.FinishLoading();
		}
		
		private void Open(Stream stream, string password)
		{
			long position = stream.Position;
			this.parser = new PdfFileReader(stream);
			// The table is read from the file first. Only when that fails are the cross references
			// rebuilt by scanning from the start position.
			bool decideFit = this.parser.ReadCrossReferences();
            if(!decideFit)
            {
            	decideFit = this.parser.RebuildCrossReferences(position);
            }

			// If both reading and rebuilding fail, nothing is loaded.
			if(decideFit)
			{
				// Security is set up with the password before any object is loaded. After that
				// come the catalog, the information, optional content, the form and the pages,
				// with the catalog's version applied last.
				this.parser.SetUpSecurity(password);
				this.parser.LoadCatalog();
				this.parser.LoadInformation();
				this.parser.LoadOptionalContent();
				this.parser.LoadForm();
				this.parser.LoadPages();
				this.parser.ApplyCatalogVersion();
			}
		}

		private long OpenWithFeatures(Stream stream, string password, PdfDocumentFeatures features)
		{
			long position = stream.Position;
			this.parser = new PdfFileReader(stream);
			long startxref = 0;
			bool decideFit = this.parser.ReadCrossReferences();
            if(!decideFit)
            {
            	decideFit = this.parser.RebuildCrossReferences(position);
            }

			if(decideFit)
			{
				startxref = this.parser.StartXref;
				if(this.parser.IsXrefStream)
				{
					// A source that uses an xref stream is recorded as a negative offset. For
					// example, 1234 becomes -1234; WriteTrailer applies Math.Abs when it writes
					// Prev.
					startxref = -startxref;
				}

				this.parser.SetUpSecurity(password);
				this.parser.LoadCatalog();
				this.parser.LoadInformation();
				if(features.EnablePages)
				{
					this.parser.LoadPages();
					this.parser.LoadWholeCatalog();
				}
				
				// Loads catalog entries selectively. Gated keys are skipped unless their feature
				// is enabled, and keys not named in the switch are always loaded. Each continue
				// goes on to the next key of the foreach.
				string[] keys = this.parser.Catalog.Keys;
				foreach(string key in keys)
				{
					switch(key)
					{
						case "/Pages":
							if(!features.EnablePages)
							{
								continue;
							}
						
							this.parser.LoadCatalogEntry(key);
							continue;
							
						case "/Outlines":
							if(!features.EnableDocumentOutline)
							{
								continue;
							}
							
							this.parser.LoadCatalogEntry("/Outlines");
							continue;
							
						case "/AcroForm":
							if(!features.EnableDocumentFormFields)
							{
								continue;
							}
							
							this.parser.LoadCatalogEntry("/AcroForm");
							continue;
							
						// /Names is expanded by sub-entry: JavaScript, embedded files and named
						// destinations each load only when their feature is on. /Threads is also
						// loaded from this case when EnableDocumentThreads is set.
						case "/Names":
							if(features.EnableDocumentJavaScriptFragments)
							{
								this.parser.LoadCatalogEntry("/JavaScripts");
							}
							if(features.EnableDocumentFileAttachments)
							{
								this.parser.LoadCatalogEntry("/EmbeddedFiles");
							}
							if(features.EnableDocumentNamedDestinations)
							{
								this.parser.LoadCatalogEntry("/Dests");
							}
							if(!features.EnableDocumentThreads)
							{
								continue;
							}
							
							this.parser.LoadCatalogEntry("/Threads");
							continue;
							
						case "/StructTreeRoot":
							if(!features.EnableDocumentStructure)
							{
								continue;
							}
							
							this.parser.LoadCatalogEntry("/StructTreeRoot");
							continue;
							
						default:
							this.parser.LoadCatalogEntry(key);
							break;
					}
				}
				
				if(features.EnablePages)
				{
					// Annotations and graphics are loaded per page only when page loading is
					// enabled, using the matching feature flags.
					for(int i = 0; i < this.parser.PageCount; i++)
					{
						this.parser.LoadPageParts(i, features.EnablePageAnnotations, features.EnablePageGraphics);
					}
				}
				
				// The catalog is marked unmodified, so the loading done above is not counted as an
				// edit.
				this.parser.Catalog.IsModified = false;
			}
			
			// Returns 0 when the cross references could be neither read nor rebuilt.
			return startxref;
		}

		/// <summary>
		/// Writes a complete file. A classic xref table is written only without compression; with
		/// compression, WriteTrailer writes an xref stream instead. Passing previousStartXref 0
		/// means the trailer gets no Prev entry.
		/// </summary>
		internal void Save(Stream stream, byte[] id, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			this.WriteHeader(stream);
			SaveContext ci = this.WriteAllObjects(stream, securityHandler, enableObjectCompression);
			long xrefStart = 0;

			if(!enableObjectCompression)
			{
				xrefStart = this.WriteXrefTable(ci);
			}

			this.WriteTrailer(ci, xrefStart, 0, id, enableObjectCompression);
		}

		private void WriteHeader(Stream stream)
		{
			// The catalog stores the version as a name such as "/1.7", and the slash is removed
			// before the header is written. Without a Version entry the header says 1.4.
			string version = this.catalog.GetKeyValueAsString(PdfNames.Version, "/1.4");
			version = version.Substring(1);
			
			PdfTokenWriter.WriteHeader(stream, version);
		}
		
		private SaveContext WriteAllObjects(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			PdfSecurityHandler ph = securityHandler != null ? securityHandler : new PdfNoSecurityHandler();
			// Numbering starts at 1, with info first and the encrypt dictionary next, followed by
			// every object reachable from the catalog. For example, with both present, info is 1,
			// encrypt is 2 and catalog objects start at 3.
			SaveContext ci = new SaveContext(this.random.Next(), stream, ph, false);

			long maxObjectNumber = 1;
			ci.NextObjectNumber = maxObjectNumber;

			if(this.info != null)
			{
				maxObjectNumber = this.info.AssignNumber(ci, maxObjectNumber);
			}

			if(securityHandler != null)
			{
				this.encryptDictionary = securityHandler.CreateEncryptDictionary();
				maxObjectNumber = this.encryptDictionary.AssignNumber(ci, maxObjectNumber);
			}
			
			Dictionary<IIndirectObject, bool> dict = this.catalog.CollectReachableObjects();
			foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
			{
				maxObjectNumber = keyPair.Key.AssignObjectNumber(ci, maxObjectNumber);
			}

			// One offset slot is kept per object number from NextObjectNumber up to the maximum.
			// With numbering starting at 1, slot 0 is the free entry.
			ci.Offsets = new long[maxObjectNumber - ci.NextObjectNumber + 1];
			
			if(this.info != null)
			{
				this.info.WriteTo(ci, this.info.SaveObjectNumber);
			}
			
			// The encrypt dictionary is written through a no-security handler so its own strings
			// stay unencrypted. The caller's handler is restored afterward for the remaining
			// objects.
			if(this.encryptDictionary != null)
			{
				PdfSecurityHandler sh = ci.SecurityHandler;
				ci.SecurityHandler = new PdfNoSecurityHandler();
				this.encryptDictionary.WriteTo(ci, this.encryptDictionary.SaveObjectNumber);
				ci.SecurityHandler = sh;
			}
			
			if(enableObjectCompression)
			{
				// create and write object streams
				List<IIndirectObject> directObjects = new List<IIndirectObject>();
				List<IIndirectObject> objectStreamObjects = new List<IIndirectObject>();

				// Stream objects are written directly, and all other objects are packed into
				// object streams, because a stream cannot be stored inside an object stream.
				foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
				{
					PdfCosStream ostream = keyPair.Key as PdfCosStream;
					if(ostream != null)
					{
						objectStreamObjects.Add((IIndirectObject)(object)ostream);
					}
					else
					{
						directObjects.Add(keyPair.Key);
					}
				}

				// Numbering the object streams advances maxObjectNumber. The offsets are resized
				// to include those streams, and NextObjectNumber is moved past them so
				// CreateXrefStream gives the xref stream the next free number.
				List<PdfCosStream> objectStreams = this.WriteObjectStreams(ci, directObjects, ref maxObjectNumber);
				ci.ResizeOffsets(maxObjectNumber);
				ci.NextObjectNumber = maxObjectNumber;

				for(int i = 0; i < objectStreamObjects.Count; i++)
				{
					objectStreamObjects[i].Write(ci, objectStreamObjects[i].Number);
				}

				for(int i = 0; i < objectStreams.Count; i++)
				{
					objectStreams[i].Write(ci, objectStreams[i].Number);
				}
			}
			else
			{
				foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
				{
					keyPair.Key.Write(ci, keyPair.Key.Number);
				}
			}
			
			return ci;
		}
		
		private long WriteXrefTable(SaveContext context)
		{
			long startxref = context.Output.Position;
			
			// Writes one subsection that starts at object 0 and covers every slot. Each entry line
			// is exactly 20 bytes, for example "0000000000 65535 f\r\n".
			string resultSet = String.Format(CultureInfo.InvariantCulture, "xref\r\n0 {0}\r\n", context.Offsets.Length);
			PdfTokenWriter.WriteText(context.Output, resultSet);
			// the first entry
			PdfTokenWriter.WriteText(context.Output, "0000000000 65535 f\r\n");
			
			for(int i = 1; i < context.Offsets.Length; i++)
			{
				// Every slot from 1 up is written as in use, with a ten-digit zero-padded offset
				// and generation 0.
				string series = String.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", context.Offsets[i]);
				PdfTokenWriter.WriteText(context.Output, series);
			}
			return startxref;
		}
		
		private void WriteTrailer(SaveContext context, long startxref, long previousStartXref, byte[] fileId, bool useXrefStream)
		{
			// The file ID is written as hex from the first 16 bytes of fileId, so fileId must hold
			// at least 16 bytes. The same string fills both elements of the ID array.
			string s = String.Format(CultureInfo.InvariantCulture, "<{0:X02}{1:X02}{2:X02}{3:X02}{4:X02}{5:X02}{6:X02}{7:X02}{8:X02}{9:X02}{10:X02}{11:X02}{12:X02}{13:X02}{14:X02}{15:X02}>", fileId[0], fileId[1], fileId[2], fileId[3], fileId[4], fileId[5], fileId[6], fileId[7], fileId[8], fileId[9], fileId[10], fileId[11], fileId[12], fileId[13], fileId[14], fileId[15]);
			PdfCosArray id = new PdfCosArray();
			id.Add(new PdfCosRawText(s));
			id.Add(new PdfCosRawText(s));
			
			// A classic trailer dictionary is written only when the previous section was a table
			// (previousStartXref >= 0) and no xref stream was requested. Otherwise the trailer keys go into
			// the xref stream dictionary.
			if(previousStartXref >= 0 && !useXrefStream)
			{
				PdfTokenWriter.WriteText(context.Output, "trailer\r\n");
				PdfCosDictionary trailer = new PdfCosDictionary();
				trailer[PdfNames.Size] = new PdfCosNumber((double)context.Offsets.Length);
				trailer[PdfNames.Root] = this.catalog;
				
				if(this.info != null)
				{
					trailer[PdfNames.Info] = this.info;
				}
				
				if(this.encryptDictionary != null)
				{
					trailer[PdfNames.Encrypt] = this.encryptDictionary;
				}
				
				if(previousStartXref != 0)
				{
					// Math.Abs undoes the negation that marks a source with an xref stream, so
					// Prev always holds a real byte offset.
					trailer[PdfNames.Prev] = new PdfCosNumber((double)Math.Abs(previousStartXref));
				}
				
				trailer[PdfNames.ID] = id;
				trailer.WriteTo(context, 0);
			}
			else
			{
				PdfCosStream trailerStream = null;
				
				// For a full compressed save, startxref moves to the position where the xref
				// stream begins. CreateXrefStream also stores that position in the last offset
				// slot.
				if(useXrefStream)
				{
					startxref = context.Output.Position;
					trailerStream = this.CreateXrefStream(context, startxref);
					if(this.encryptDictionary != null)
					{
						trailerStream[PdfNames.Encrypt] = this.encryptDictionary;
					}
				}
				else
				{
					// This branch also serves incremental saves of a source that used an xref
					// stream. In that case WriteIncrementalXrefTable wrote nothing and returned
					// this same position, so startxref already points at this stream.
					trailerStream = this.CreateIncrementalXrefStream(context);
				}

				trailerStream[PdfNames.Root] = this.catalog;
				trailerStream[PdfNames.Size] = new PdfCosNumber((double)context.Offsets.Length);
				
				if(previousStartXref != 0)
				{
					trailerStream[PdfNames.Prev] = new PdfCosNumber((double)Math.Abs(previousStartXref));
				}
				
				trailerStream[PdfNames.ID] = id;
				// The xref stream is written without encryption. The context is not restored
				// because only the plain startxref lines follow.
				context.SecurityHandler = new PdfNoSecurityHandler();
				trailerStream.WriteTo(context, 0);
			}

			// Ends the section with the startxref offset and the end-of-file marker.
			PdfTokenWriter.WriteText(context.Output, "\r\nstartxref\r\n");
			PdfTokenWriter.WriteNumbers(context.Output, new double[] { startxref });
			PdfTokenWriter.WriteText(context.Output, "\r\n%%EOF\r\n");
		}

		/// <summary>
		/// Starts a two-step save. The caller passes the returned context to EndSave. A
		/// nextObjectNumber of 1 means a fresh file, so the header is written and the context is
		/// not incremental. The Pages root is numbered starting from nextObjectNumber, and the
		/// context continues numbering after it.
		/// </summary>
		internal SaveContext BeginSave(Stream stream, PdfSecurityHandler securityHandler, long nextObjectNumber)
		{
			bool incremental = true;
			// Only the first section (nextObjectNumber == 1) writes the file header. Otherwise the writer
			// runs in incremental mode.
			if(nextObjectNumber == 1)
			{
				this.WriteHeader(stream);
				incremental = false;
			}

			if(securityHandler != null)
			{
				this.encryptDictionary = securityHandler.CreateEncryptDictionary();
			}

			Random random = new Random();
			PdfSecurityHandler ph = securityHandler != null ? securityHandler : new PdfNoSecurityHandler();
			SaveContext ci = new SaveContext(random.Next(), stream, ph, incremental);
			PdfCosDictionaryContainer pages = this.catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
			nextObjectNumber = pages.AssignNumber(ci, nextObjectNumber);
			ci.NextObjectNumber = nextObjectNumber;
			return ci;
		}
		
		internal void EndSave(SaveContext writer, byte[] id)
		{
			// Numbering continues from where BeginSave left the context, with info and the encrypt
			// dictionary ahead of the objects reachable from the catalog.
			long maxObjectNumber = writer.NextObjectNumber;
			
			if(this.info != null)
			{
				maxObjectNumber = this.info.AssignNumber(writer, maxObjectNumber);
			}
			
			if(this.encryptDictionary != null)
			{
				maxObjectNumber = this.encryptDictionary.AssignNumber(writer, maxObjectNumber);
			}

			Dictionary<IIndirectObject, bool> dict = this.catalog.CollectReachableObjects();
			foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
			{
				maxObjectNumber = keyPair.Key.AssignObjectNumber(writer, maxObjectNumber);
			}
			
			writer.ResizeOffsets(maxObjectNumber - 1);
			writer.NextObjectNumber = maxObjectNumber;
			
			if(this.info != null)
			{
				this.info.WriteTo(writer, this.info.SaveObjectNumber);
			}
			
			if(this.encryptDictionary != null)
			{
				PdfSecurityHandler sh     = writer.SecurityHandler;
				// As in WriteAllObjects, the encrypt dictionary is written without encryption, and
				// the caller's handler is then restored.
				writer.SecurityHandler = new PdfNoSecurityHandler();
				this.encryptDictionary.WriteTo(writer, this.encryptDictionary.SaveObjectNumber);
				writer.SecurityHandler = sh;
			}

			foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
			{
				keyPair.Key.Write(writer, keyPair.Key.Number);
			}

			long startxref = 0;
			
			if(writer.IsIncremental)
			{
				// An incremental section uses an xref stream or a table to match the source. A
				// negative previousStartXref means the source used a stream.
				startxref = this.WriteIncrementalXrefTable(writer, this.previousStartXref < 0 ? true : false);
			}
			else
			{
				startxref = this.WriteXrefTable(writer);
			}
			
			this.WriteTrailer(writer, startxref, this.previousStartXref, id, false);
		}
		
		internal void SaveIncrementally(Stream stream, byte[] id, PdfSecurityHandler securityHandler, long nextObjectNumber)
		{
			// The new section is appended after the existing data and starts with a line feed
			// (byte 10), so its first object begins on a new line.
			stream.Seek(0, SeekOrigin.End);
			stream.WriteByte((byte)10);
			// Objects are numbered from nextObjectNumber onward, and the cross-reference section
			// and trailer that follow point back to the source through Prev.
			SaveContext ci = this.WriteChangedObjects(stream, securityHandler, nextObjectNumber);
			long startxref = this.WriteIncrementalXrefTable(ci, this.previousStartXref < 0 ? true : false);
			this.WriteTrailer(ci, startxref, this.previousStartXref, id, false);
		}

		/// <summary>
		/// Numbers and writes info and every object that the catalog reports as reachable, starting
		/// at nextObjectNumber.
		/// </summary>
		private SaveContext WriteChangedObjects(Stream stream, PdfSecurityHandler securityHandler, long nextObjectNumber)
		{
			Random random = new Random();
			PdfSecurityHandler ph = securityHandler != null ? securityHandler : new PdfNoSecurityHandler();
			SaveContext ci = new SaveContext(random.Next(), stream, ph, true);
			ci.NextObjectNumber = nextObjectNumber;
			
			if(this.info != null)
			{
				nextObjectNumber = this.info.AssignNumber(ci, nextObjectNumber);
			}
			
			Dictionary<IIndirectObject, bool> dict = this.catalog.CollectReachableObjects();
			foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
			{
				nextObjectNumber = keyPair.Key.AssignObjectNumber(ci, nextObjectNumber);
			}

			ci.NextObjectNumber = nextObjectNumber;

			if(this.previousStartXref < 0)
			{
				// For a source with an xref stream, one extra slot is added so the xref stream's
				// own number, NextObjectNumber, has a place. For example, if objects up to 40 are
				// written, NextObjectNumber is 41 and the array has 42 slots.
				nextObjectNumber++;
			}

			ci.Offsets = new long[nextObjectNumber];
			
			if(this.info != null)
			{
				this.info.WriteTo(ci, this.info.SaveObjectNumber);
			}
			
			foreach(KeyValuePair<IIndirectObject, bool> keyPair in dict)
			{
				keyPair.Key.Write(ci, keyPair.Key.Number);
			}
			
			return ci;
		}
		
		/// <summary>
		/// Groups runs of consecutive nonzero offsets into subsections. For example, offsets {0, 0,
		/// 500, 620, 0, 900} give "2 2" with 500 and 620, then "5 1" with 900. After each run, i
		/// lands on the zero that ends it, and the loop's increment steps past that zero.
		/// </summary>
		private long WriteIncrementalXrefTable(SaveContext context, bool xrefStream)
		{
			long startxref = context.Output.Position;
			
			if(!xrefStream)
			{
				PdfTokenWriter.WriteText(context.Output, "xref\n");
				for(int i = 1; i < context.Offsets.Length; i++)
				{
					if(context.Offsets[i] != 0)
					{
						int length = 0;
						for(int j = i; j < context.Offsets.Length && context.Offsets[j] != 0; j++)
						{
							length++;
						}
						
						string ser = String.Format(CultureInfo.InvariantCulture, "{0} {1}\n", i, length);
						PdfTokenWriter.WriteText(context.Output, ser);

						for(int j = i; j < i + length; j++)
						{
							string series = String.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", context.Offsets[j]);
							PdfTokenWriter.WriteText(context.Output, series);
						}

						i += length;
					}
				}

				// If only "xref\n" (5 bytes) was written, an empty "0 0" subsection is added so
				// the section is not bare.
				if(context.Output.Position - startxref <= 5)
				{
					PdfTokenWriter.WriteText(context.Output, "0 0\n");
				}
			}

			return startxref;
		}

		/// <summary>
		/// Fills the buffer with the low buffer.Length bytes of value, most significant first. For
		/// example, 500 in a 3-byte buffer becomes 00 01 F4. Bytes above the buffer length are
		/// dropped.
		/// </summary>
		private void WriteBigEndian(long value, byte[] buffer)
		{
			byte b = 0;
			for(int i = 0; i < buffer.Length; i++)
			{
				b = (byte)((value) & 0xFF);
				buffer[buffer.Length - i - 1] = b;
				value = value >> 8;
			}
		}

		private PdfCosStream CreateXrefStream(SaveContext context, long startxref)
		{
			// The last slot receives the xref stream's own offset. Since that is the largest
			// offset in the file, it also sets the field width.
			context.Offsets[context.Offsets.Length - 1] = startxref;

			long value = context.Offsets[context.Offsets.Length - 1];

			int trailerOffsetSize = 0;
			// The width is the number of bytes that value needs. For example, 70000 is 0x011170,
			// which needs 3 bytes.
			while(value > 0)
			{
				value = value >> 8;
				trailerOffsetSize++;
			}

			byte[] buffer = new byte[trailerOffsetSize];

			PdfBlockStream dataStream = new PdfBlockStream();
			// Entry 0 is the free-list head: type 0, 0xFFFF truncated to the field width, and
			// generation 0.
			dataStream.WriteByte(0);
			this.WriteBigEndian(unchecked((long)0xFFFF), buffer);
			dataStream.Write(buffer, 0, trailerOffsetSize);
			dataStream.WriteByte(0);

			byte type = 0;
			byte stStreamNumber = 0;

			for(int i = 1; i < context.Offsets.Length; i++)
			{
				type = 1;
				stStreamNumber = 0;

				value = context.Offsets[i];

				// A negative offset marks an object stored in an object stream. It was stored as
				// -((stream << 8) + index). For example, -3075 gives type 2, stream 12 and index
				// 3.
				if(value < 0)
				{
					value = -value;
					stStreamNumber = (byte)(value & 0xFF);
					value = value >> 8;
					type = 2;
				}

				dataStream.WriteByte(type);
				this.WriteBigEndian(value, buffer);
				dataStream.Write(buffer, 0, trailerOffsetSize);
				dataStream.WriteByte(stStreamNumber);
			}

			PdfCosStream trailerStream = new PdfCosStream();
			context.NextObjectNumber = trailerStream.AssignNumber(context, context.NextObjectNumber);
			trailerStream.InternalStream = StreamFilters.FlateEncode(dataStream);
			trailerStream[PdfNames.Filter] = PdfNames.FlateDecode;
			trailerStream[PdfNames.Type]   = PdfNames.XRef;
			// W is 1 byte for the type, the computed width for the offset or stream number, and 1
			// byte for the generation or index. That single index byte is why WriteObjectStreams
			// limits each stream to 256 objects.
			trailerStream[PdfNames.W]      = new PdfCosArray(new double[] { 1, trailerOffsetSize, 1 });

			PdfCosArray index = new PdfCosArray();
			index.Add(new PdfCosNumber((double)0));
			// One subsection covers every slot from 0 to Offsets.Length - 1.
			index.Add(new PdfCosNumber((double)context.Offsets.Length));
			trailerStream[PdfNames.Index] = index;

			if(this.info != null)
			{
				trailerStream[PdfNames.Info] = this.info;
			}

			return trailerStream;
		}
		
		private PdfCosStream CreateIncrementalXrefStream(SaveContext context)
		{
			// The width comes from the second-to-last slot, which holds the offset of the
			// highest-numbered object written in this section.
			long value = context.Offsets[context.Offsets.Length - 2];

			int trailerOffsetSize = 0;
			while(value > 0)
			{
				value = value >> 8;
				trailerOffsetSize++;
			}

			byte[] buffer = new byte[trailerOffsetSize];

			PdfCosArray index = new PdfCosArray();
			PdfBlockStream dataStream = new PdfBlockStream();

			// Only runs of nonzero offsets are listed. Each run adds a start and count pair to
			// Index and one type-1 entry per object.
			for(int i = 1; i < context.Offsets.Length; i++)
			{
				if(context.Offsets[i] == 0)
				{
					continue;
				}
				
				int length = 0;
				for(int j = i; j < context.Offsets.Length && context.Offsets[j] != 0; j++)
				{
					length++;
				}

				index.Add(new PdfCosNumber(i));
				index.Add(new PdfCosNumber(length));
				
				for(int j = i; j < i + length; j++)
				{
					dataStream.WriteByte(1);
					value = context.Offsets[j];
					this.WriteBigEndian(value, buffer);
					dataStream.Write(buffer, 0, trailerOffsetSize);
					dataStream.WriteByte(0);
				}

				i += length;
			}

			PdfCosStream trailerStream = new PdfCosStream();
			context.NextObjectNumber = trailerStream.AssignNumber(context, context.NextObjectNumber);
			trailerStream.InternalStream = StreamFilters.FlateEncode(dataStream);
			trailerStream[PdfNames.Filter] = PdfNames.FlateDecode;
			trailerStream[PdfNames.Type]   = PdfNames.XRef;
			trailerStream[PdfNames.W]      = new PdfCosArray(new double[] { 1, trailerOffsetSize, 1 });
			trailerStream[PdfNames.Index]  = index;

			if(this.info != null)
			{
				trailerStream[PdfNames.Info] = this.info;
			}

			return trailerStream;
		}

		/// <summary>
		/// Packs non-stream objects into object streams. Each object is written without its header
		/// into a shared buffer, and its "number offset" pair is added to a header string. Its xref
		/// slot is marked negative so CreateXrefStream emits it as type 2. For example, index 0 in
		/// stream 30 gives -(30 &lt;&lt; 8), which is -7680. On return, nextObjectNumber is the
		/// first number after the last stream.
		/// </summary>
		private List<PdfCosStream> WriteObjectStreams(SaveContext context, List<IIndirectObject> objects, ref long nextObjectNumber)
		{
			List<PdfCosStream> objectStreams = new List<PdfCosStream>();
			int objectInStreamNumber = 0;

			PdfBlockStream objectsStream = new PdfBlockStream();
			// Objects are written through a context with no security handler, because only the
			// object stream as a whole is encrypted when it is written later.
			SaveContext ci = new SaveContext(this.random.Next(), objectsStream, new PdfNoSecurityHandler(), false);

			StringBuilder sb = new StringBuilder();

			for(int i = 0; i < objects.Count; i++)
			{
				sb.AppendFormat("{0} {1} ", objects[i].Number, objectsStream.Position);

				PdfCosDictionaryContainer container = objects[i] as PdfCosDictionaryContainer;
				container.WriteWithoutHeader(ci, 0);
				
				context.Offsets[objects[i].Number] = -((nextObjectNumber << 8) + objectInStreamNumber);
				objectInStreamNumber++;
				
				// A stream is closed after 256 objects, indices 0 to 255, so the index fits the
				// one-byte xref field. The last object also closes whatever remains.
				if(objectInStreamNumber > 0xFF || i == objects.Count - 1)
				{
					PdfCosStream objectStream = new PdfCosStream();

					byte[] encodedString = PdfWinAnsiEncoding.Instance.Encode(sb.ToString());

					PdfBlockStream blockStream = new PdfBlockStream();
					FlateStreamWriter ns = new FlateStreamWriter(blockStream);
					// The header pairs come first, followed by the object bodies, compressed
					// together. First is the header length, and N is the number of objects in the
					// stream.
					ns.Write(new MemoryStream(encodedString));
					objectsStream.Position = 0;
					ns.Write(objectsStream);
					ns.Finish();
					
					objectStream.InternalStream = blockStream;
					objectStream[PdfNames.Filter] = PdfNames.FlateDecode;
					objectStream[PdfNames.Type]   = PdfNames.ObjStm;
					objectStream[PdfNames.N]      = new PdfCosNumber((double)objectInStreamNumber);
					objectStream[PdfNames.First]  = new PdfCosNumber((double)sb.Length);
					objectStream.AssignObjectNumber(ci, nextObjectNumber);
					objectStreams.Add(objectStream);

					// The body buffer, the index counter and the header are reset for the next
					// stream.
					objectsStream.SetLength(0);
					objectInStreamNumber = 0;
					nextObjectNumber = nextObjectNumber + 1;
					sb.Remove(0, sb.Length);
				}
			}
			
			return objectStreams;
		}
		
		#endregion
		
		#region Private fields
		private Random random;
		/// <summary>
		/// Stays 0 for new files and full saves. Otherwise it holds the source's startxref,
		/// negative when the source used an xref stream.
		/// </summary>
		private long previousStartXref = 0;
		
		private PdfCatalogDictionary catalog;
		private PdfCosDictionaryContainer info = null;
		private PdfCosDictionaryContainer encryptDictionary = null;
		private PdfSecurityHandler securityHandler = null;
		private PdfFileReader parser;
		#endregion
	}
}
