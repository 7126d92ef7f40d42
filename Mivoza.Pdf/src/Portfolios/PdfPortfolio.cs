/*
 * Turns a new or loaded PDF file into a portfolio, a document that presents its embedded files
 * through the catalog's /Collection dictionary. Both constructors create the PdfFile and call
 * InitDocument, which does the following in order: it assigns a random file id, sets the extension
 * level and page mode, removes /Perms, makes sure a page tree exists, builds the item collection
 * and the navigation wrapper from the catalog, and finally clears the parser. DisplayMode,
 * StartupDocument, SortInformation, AttributeDefinitions and Folders all forward to that
 * navigation wrapper. Save first runs UpdateFileAttachments, which renames every item with its
 * folder prefix, repoints /D and stores the sorted name array under Names/EmbeddedFiles.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
	public class PdfPortfolio : PdfDocument
	{
		/// <summary>
		/// Wraps the catalog's /Collection dictionary; InitCollection sets it during construction,
		/// and the forwarding properties below dereference it.
		/// </summary>
		PortfolioCollection navigation;
		/// <summary>
		/// Cached extension object; the VersionExtension setter compares against this reference to
		/// decide whether to rewrite the catalog.
		/// </summary>
		PdfVersionExtension versionExtension;
		private PdfPortfolioItemCollection items;

		public PdfPortfolio()
		{
			pdfFile = new PdfFile();
			InitDocument(pdfFile);
		}


		public PdfPortfolio(Stream stream) : this(stream, null)
		{
		}


		public PdfPortfolio(Stream stream, string password)
		{
			pdfFile = new PdfFile(stream, password, null);
			InitDocument(pdfFile);
		}

		public PdfVersion PdfVersion { 
			get {
				// A missing /Version or an unrecognised name yields Unknown; for example "/1.7"
				// maps to Version17, while "/1.8" stays Unknown.
				PdfVersion version = PdfVersion.Unknown;
				string versionName = PdfFile.Catalog.GetStringValue("/Version", "");
				switch(versionName)
				{
					case "/1.0":
						version = PdfVersion.Version10;
						break;
					case "/1.1":
						version = PdfVersion.Version11;
						break;
					case "/1.2":
						version = PdfVersion.Version12;
						break;
					case "/1.3":
						version = PdfVersion.Version13;
						break;
					case "/1.4":
						version = PdfVersion.Version14;
						break;
					case "/1.5":
						version = PdfVersion.Version15;
						break;
					case "/1.6":
						version = PdfVersion.Version16;
						break;
					case "/1.7":
						version = PdfVersion.Version17;
						break;
					case "/2.0":
						version = PdfVersion.Version20;
						break;
					default:
						break;
				}
				return version; 
			}
			set { 
				// Unknown is rejected, so the catalog never receives an unmapped version name.
				if(value == PdfVersion.Unknown)
				{
					throw new System.ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
				}
				string versionName = "/1.4";
				switch(value)
				{
					case PdfVersion.Version10:
						versionName = "/1.0";
						break;
					case PdfVersion.Version11:
						versionName = "/1.1";
						break;
					case PdfVersion.Version12:
						versionName = "/1.2";
						break;
					case PdfVersion.Version13:
						versionName = "/1.3";
						break;
					case PdfVersion.Version14:
						versionName = "/1.4";
						break;
					case PdfVersion.Version15:
						versionName = "/1.5";
						break;
					case PdfVersion.Version16:
						versionName = "/1.6";
						break;
					case PdfVersion.Version17:
						versionName = "/1.7";
						break;
					case PdfVersion.Version20:
						versionName = "/2.0";
						break;
					default:
						versionName = "/1.4";
						break;
				}
				PdfFile.Catalog[PdfNames.Version] = new PdfCosName(versionName);
			}
		}


		public PdfVersionExtension VersionExtension { 
			get {
				return versionExtension;
			}
			set{
				// Assigning the same instance again does nothing. When an ADBE entry already
				// exists, only its ExtensionLevel and BaseVersion are copied into it. A null value
				// clears those two keys but leaves the Extensions and ADBE dictionaries in place.
				if(versionExtension != value)
				{
					versionExtension = value;
					if(versionExtension != null)
					{
						PdfCosDictionary extensions = PdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
						if(extensions == null)
						{
							extensions = new PdfCosDictionary();
							PdfFile.Catalog[PdfNames.Extensions] = extensions;
						}
						PdfCosDictionary adbeExtension = extensions[PdfNames.ADBE] as PdfCosDictionary;
						if(adbeExtension == null)
						{
							extensions[PdfNames.ADBE] = versionExtension.CosDictionary;
						}
						else
						{
							adbeExtension[PdfNames.ExtensionLevel] = versionExtension.CosDictionary[PdfNames.ExtensionLevel];
							adbeExtension[PdfNames.BaseVersion] = versionExtension.CosDictionary[PdfNames.BaseVersion];
						}
					}
					else
					{
						PdfCosDictionary extensions = PdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
						if(extensions != null)
						{
							PdfCosDictionary adbeExtension = extensions[PdfNames.ADBE] as PdfCosDictionary;
							if(adbeExtension != null)
							{
								adbeExtension[PdfNames.ExtensionLevel] = null;
								adbeExtension[PdfNames.BaseVersion] = null;
							}
						}
					}
				}
			}
		}

		public PdfPortfolioItemCollection Items
		{
			get
			{
                return items;
			}
		}

		public PdfPortfolioDisplayMode DisplayMode
		{
			get
			{
                return navigation.DisplayMode;
			}
			set
			{
                navigation.DisplayMode = value;
			}
		}

		public PdfPortfolioItem StartupDocument
		{
			get
			{
                return navigation.Item;
			}
			set
			{
                navigation.Item = value;
			}
		}

		
		public PdfPortfolioSortInformation SortInformation
		{
			get
			{
				return this.navigation.SortInformation;
			}
			set
			{
				this.navigation.SortInformation = value;
			}
		}

		public PdfPortfolioAttributeDefinitions AttributeDefinitions
		{
			get
			{
                return navigation.AttributeDefinitions;
			}
			set
			{
                navigation.AttributeDefinitions = value;
			}
		}


        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return navigation.RootFolder.Folders;
            }
        }

		protected override void UpdateFileAttachments()
		{
			// Folder ids are assigned first, because the name keys built below embed Folder.Id;
			// folderCount is the running counter that AssignIds advances from zero.
			if(navigation.RootFolder != null)
			{
				int folderCount = 0;
                navigation.RootFolder.AssignIds(ref folderCount);
			}

            if (items != null && items.Count > 0)
            {
                PdfCosDictionary names = PdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    names = new PdfCosDictionary();
                    PdfFile.Catalog[PdfNames.Names] = names;
                }

                PdfCosDictionary embeddedFileContainer = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFileContainer == null)
                {
                    embeddedFileContainer = new PdfCosDictionaryContainer();
                    names[PdfNames.EmbeddedFiles] = embeddedFileContainer;
                }

                // FilesArray holds name/value pairs, so item i/2 owns slots i and i+1; for
                // example slot 4 is the name of item 2.
                for (int i = 0; i < items.FilesArray.Length; i += 2)
                {
                    string folder = "";
                    if (items[i / 2].Folder != null)
                    {
                        // The folder prefix is the id in angle brackets; for example, folder id 3
                        // and file "a.txt" give the name "<3>a.txt", which InitCollection parses
                        // back on load.
                        folder = "<" + items[i / 2].Folder.Id + ">";
                    }

                    PdfCosString name = new PdfCosString(folder + items[i / 2].FileName);
                    items[i / 2].NameString = name;
                    items.FilesArray[i] = name;
                    // The value slot is compared by reference with the startup item's file
                    // specification, so /D is rewritten to the item's new name and the startup
                    // document still resolves after renaming.
                    if (navigation != null && navigation.Item != null && (object)items.FilesArray[i + 1] == (object)navigation.Item.FileSpec.CosContainer)
                    {
                        navigation.Dictionary[PdfNames.D] = name;
                    }
                }
                // Sorting happens after the renaming, because the prefixes change the order of the
                // names.
                items.SortByName();
                embeddedFileContainer[PdfNames.Names] = items.FilesArray;
            }
		}

		public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// Names and the embedded file tree are refreshed before writing, so the saved file
			// matches the current items and folders.
			UpdateFileAttachments();
			pdfFile.Save(stream, id, securityHandler, enableObjectCompression);
		}


		///<summary>
		/// Creates and initializes an empty PDF Portfolio document.
		///</summary>
		protected override void InitDocument(PdfFile file)
		{
			base.InitDocument(file);

            Random random = new Random();
			// The 16-byte id is filled from Random.Next(256), which gives each byte a value from 0
			// to 255; Save passes it to the writer.
			id = new byte[16];
			for(int i = 0; i < id.Length; i++)
				id[i] = (byte)random.Next(256);


			PdfVersionExtension versionExtension = new PdfVersionExtension();
			versionExtension.Level = 3;
			versionExtension.PdfVersion = PdfVersion.Version17;
			// The extension is set through the property rather than the field, so the ADBE entry
			// is written into the catalog's /Extensions.
			this.VersionExtension = versionExtension;

			file.Catalog[PdfNames.PageMode] = PdfNames.UseAttachments;

			file.Catalog[PdfNames.Perms] = null; //remove permissions if present.

			// EnsurePages runs before InitCollection, so the page tree exists before the
			// collection is built.
			EnsurePages();

			InitCollection();

			// The parser is cleared only after the pages and the collection have been read from
			// the catalog.
			pdfFile.Parser = null; 
		}

		/// <summary>
		/// If /Count is missing or zero, /Kids is replaced with a single blank page of 612 by 792
		/// whose Parent points back to the pages node, and /Count is set to 1 to match.
		/// </summary>
		private void EnsurePages()
		{
			PdfCosDictionary pages = pdfFile.Catalog[PdfNames.Pages] as PdfCosDictionary;
			if(pages == null)
			{
				pages = new PdfCosDictionaryContainer();
				pages[PdfNames.Type] = PdfNames.Pages;
				pdfFile.Catalog[PdfNames.Pages] = pages;
			}
			int kidsCount = pages.GetIntValue("/Count", 0);

			if(kidsCount == 0)
			{
				pages[PdfNames.Count] = new PdfCosNumber(1);

				PdfCosArray kids = new PdfCosArray();
				pages[PdfNames.Kids] = kids;
				PdfCosDictionary empty = new PdfCosDictionaryContainer();
				empty[PdfNames.Type] = PdfNames.Page;
				empty[PdfNames.MediaBox] = new PdfCosArray(new double[]{0, 0, 612, 792});
				empty[PdfNames.Resources] = new PdfCosDictionary();
				empty[PdfNames.Parent] = pages;
				kids.Add(empty);
			}
		}

		private void InitCollection()
		{
            // Items are built from the catalog before the /Collection lookup, because both the /D
            // search and the folder parsing index into items.FilesArray.
            items = new PdfPortfolioItemCollection(pdfFile.Catalog);

            PdfCosDictionary collections = pdfFile.Catalog[PdfNames.Collection] as PdfCosDictionary;
            if (collections != null)
			{
                navigation = new PortfolioCollection(collections);
				string defaultNameKey = navigation.Dictionary.GetStringValue("/D", "");
				if(defaultNameKey != "")
				{
                    // Name and value entries alternate, so i steps by 2 and the item is i/2. The
                    // loop does not stop at the first match, so if names repeat, the last matching
                    // item becomes the startup item.
                    for (int i = 0; i < items.FilesArray.Length; i += 2)
					{
                        PdfCosString nameKey = items.FilesArray[i] as PdfCosString;
						if(nameKey != null && nameKey.Value == defaultNameKey)
						{
                            navigation.Item = items[i / 2];
						}
					}
				}

                if (navigation.RootFolder != null)
				{
                    for (int i = 0; i < items.FilesArray.Length; i += 2)
					{
						PdfCosString nameKey = items.FilesArray[i] as PdfCosString;
						if(nameKey != null)
						{
							string tempNameKey = nameKey.Value;
							int openBracketIndex = tempNameKey.IndexOf("<");
							int closeBracketIndex = tempNameKey.IndexOf(">");
							// At least one character must lie between the brackets; for example
							// "<>x" is skipped, while "<12>report.pdf" yields "12".
							if(openBracketIndex != -1 && closeBracketIndex != -1 && openBracketIndex < (closeBracketIndex - 1))
							{
								string folder = tempNameKey.Substring(openBracketIndex + 1, closeBracketIndex - openBracketIndex - 1);
								int folderIndex = -1;
                                // Parsing uses the invariant culture and allows surrounding
                                // whitespace and a sign; a text that does not parse leaves the
                                // item's Folder unset.
                                if (Int32.TryParse(folder, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out folderIndex))
								{
                                    items[i / 2].Folder = navigation.RootFolder.FindById(folderIndex);
								}
							}
                        }
					}
				}
			}
			else
			{
                // Without a /Collection entry, a new one in Details mode is created and stored in
                // the catalog, so later saves write it.
                navigation = new PortfolioCollection();
                navigation.DisplayMode = PdfPortfolioDisplayMode.Details;

                pdfFile.Catalog[PdfNames.Collection] = navigation.Dictionary;
			}
		}

	}
}
