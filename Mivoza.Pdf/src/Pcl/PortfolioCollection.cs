/*
 * Wraps a PDF portfolio's collection dictionary and exposes its view mode, sort and schema entries
 * and folder tree as typed objects. The typed setters store the wrapped object's own dictionary
 * under its key, so later edits made through that object appear in the collection dictionary
 * without another assignment. The parameterless constructor builds a fresh dictionary typed as a
 * collection, with an empty root folder. The other constructor wraps an existing dictionary and
 * reads /Sort, /Schema and /Folders when they hold dictionaries.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Portfolios;

namespace Mivoza.Pdf.Pcl
{
    internal class PortfolioCollection
    {
        #region Fields.

        private PdfCosDictionary dictionary;
        private PdfPortfolioItem item;
        private PdfPortfolioSortInformation sortInformation;
        private PdfPortfolioAttributeDefinitions attributeDefinitions;
        private PdfPortfolioFolder rootFolder;

        #endregion Fields.

        #region Constructors.

        internal PortfolioCollection()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.Collection;
            // Assigning through the RootFolder property rather than the field also writes the new
            // folder's dictionary under /Folders.
            RootFolder = new PdfPortfolioFolder();
        }

        internal PortfolioCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // The as-casts mean an entry that is missing or is not a dictionary leaves the
            // matching field null rather than throwing.
            PdfCosDictionary sortDictionary = dictionary[PdfNames.Sort] as PdfCosDictionary;
            if (sortDictionary != null)
            {
                sortInformation = new PdfPortfolioSortInformation(sortDictionary);
            }
            PdfCosDictionary schemaDictionary = dictionary[PdfNames.Schema] as PdfCosDictionary;
            if (schemaDictionary != null)
            {
                attributeDefinitions = new PdfPortfolioAttributeDefinitions(schemaDictionary);
            }
            PdfCosDictionary foldersDictionary = dictionary[PdfNames.Folders] as PdfCosDictionary;
            if (foldersDictionary != null)
            {
                // This goes through the field because the dictionary already holds this folder
                // under /Folders. The folder builds its own subtree from its /Child chain.
                rootFolder = new PdfPortfolioFolder(foldersDictionary);
            }
            else
            {
                // When /Folders is absent, the property setter adds a new root folder to the
                // wrapped dictionary, so a collection read through this constructor always ends up
                // with a root folder.
                RootFolder = new PdfPortfolioFolder();
            }
        }

        #endregion Constructors.

        #region Internal Properties.

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
        }

        internal PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;
                // /View defaults to /D when absent, and a value other than /D, /T or /H also falls
                // back to Details.
                string view = dictionary.GetStringValue("/View", "/D");
                switch (view)
                {
                case "/D":
                    displayMode = PdfPortfolioDisplayMode.Details;
                    break;
                case "/T":
                    displayMode = PdfPortfolioDisplayMode.Tile;
                    break;
                case "/H":
                    displayMode = PdfPortfolioDisplayMode.Hidden;
                    break;
                }

                return displayMode;
            }
            set
            {
                // Builds the name from the first letter of the enum member's name, so Tile gives
                // "/T", which is one of the codes the getter reads back.
                string view = "/" + value.ToString().Substring(0, 1);
                dictionary[PdfNames.View] = PdfNames.GetMatchingName(view);
            }
        }

        /// <summary>
        /// Held only in this object; unlike the other properties, it writes nothing into the
        /// dictionary.
        /// </summary>
        internal PdfPortfolioItem Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        internal PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return sortInformation;
            }
            set
            {
                // Reference comparison makes reassigning the same object a no-op. A new value
                // replaces /Sort with its dictionary, and null assigns null to the key; the two
                // properties below follow the same pattern.
                if (sortInformation != value)
                {
                    sortInformation = value;
                    if (sortInformation != null)
                    {
                        dictionary[PdfNames.Sort] = sortInformation.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return attributeDefinitions;
            }
            set
            {
                if (attributeDefinitions != value)
                {
                    attributeDefinitions = value;
                    if (attributeDefinitions != null)
                    {
                        dictionary[PdfNames.Schema] = attributeDefinitions.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder RootFolder
        {
            get
            {
                return rootFolder;
            }
            set
            {
                // Replacing the root folder swaps the /Folders entry, so the previous folder's
                // dictionary is no longer referenced from the collection.
                if (rootFolder != value)
                {
                    rootFolder = value;
                    if (rootFolder != null)
                    {
                        dictionary[PdfNames.Folders] = rootFolder.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }

        #endregion Internal Properties.
    }
}
