/*
 * Represents one folder of a PDF portfolio as a view over its folder dictionary: name, description
 * and dates are read from and written straight to that dictionary. Subfolders are loaded through
 * the folder collection, which walks the /Child and /Next chain and builds a folder for each
 * entry, so a whole tree is built recursively from the root. The parent link is kept both as an
 * object reference and as a /Parent entry. Ids are assigned and searched by depth-first, pre-order
 * recursion over Folders.
 */
using System;
using System.Diagnostics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
    [DebuggerDisplay("{Name}")]
    public class PdfPortfolioFolder
    {
        #region Fields.

        private PdfCosDictionary dictionary;
        private PdfPortfolioFolder parent;
        private PdfPortfolioFolderCollection folders;
        private PdfPortfolioItemAttributes portfolioAttributes;
        private PdfImage thumbnail;

        #endregion Fields.

        #region Constructors.

        /// <summary>
        /// Chains to the dictionary constructor with a fresh, empty dictionary, so the subfolder
        /// collection starts empty. It then marks the dictionary as a folder and stamps both dates
        /// with the local current time.
        /// </summary>
        public PdfPortfolioFolder() : this(new PdfCosDictionaryContainer())
        {
            dictionary[PdfNames.Type] = PdfNames.Folder;
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so a named folder also gets its type and
        /// dates. A null or empty name throws from the Name setter.
        /// </summary>
        public PdfPortfolioFolder(string name) : this()
        {
            Name = name;
        }

        internal PdfPortfolioFolder(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // Built after the dictionary is stored because the collection reads this folder's
            // /Child chain while it is being constructed.
            folders = new PdfPortfolioFolderCollection(this);
        }

        #endregion Constructors.

        #region Internal Properties.

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
            // Replacing the dictionary here does not rebuild Folders, which still reflects the
            // chain that was read at construction.
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Reads /ID, giving -1 when it is absent; ids are only meaningful once assigned, as
        /// AssignIds does.
        /// </summary>
        internal int Id
        {
            get
            {
                return dictionary.GetIntValue("/ID", -1);
            }
            set
            {
                dictionary[PdfNames.ID] = new PdfCosNumber(value);
            }
        }

        #endregion Internal Properties.

        #region Public Properties.

        public string Name
        {
            get
            {
                // An absent /Name reads as an empty string, which is the same value the setter
                // refuses to write.
                return dictionary.GetStringValue("/Name", "");
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Empty strings are rejected too, with the same exception type as null.
                    throw new ArgumentNullException("Name");
                }
                dictionary[PdfNames.Name] = new PdfCosString(value);
            }
        }

        public string Description
        {
            get
            {
                return dictionary.GetStringValue("/Desc", "");
            }
            set
            {
                // Unlike Name, null does not throw here; it assigns null to /Desc.
                if (value != null)
                {
                    dictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    dictionary[PdfNames.Desc] = null;
                }
            }
        }

        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue stands for a missing or empty /CreationDate; otherwise the
                // stored PDF date string is parsed.
                DateTime date = DateTime.MinValue;
                string value = dictionary.GetStringValue("/CreationDate", "");
                if (value != "")
                {
                    date = PdfValueConverter.ParsePdfDate(value);
                }
                return date;
            }
            set
            {
                // Stored as a PDF date string produced by PdfValueConverter, the format that the
                // getter parses back.
                dictionary[PdfNames.CreationDate] = new PdfCosString(PdfValueConverter.ToPdfDate(value));
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime date = DateTime.MinValue;
                string value = dictionary.GetStringValue("/ModDate", "");
                if (value != "")
                {
                    date = PdfValueConverter.ParsePdfDate(value);
                }
                return date;
            }
            set
            {
                dictionary[PdfNames.ModDate] = new PdfCosString(PdfValueConverter.ToPdfDate(value));
            }
        }

        public PdfPortfolioFolder Parent
        {
            get
            {
                return parent;
            }
            internal set
            {
                // The folder collection uses this setter when folders are inserted, replaced or
                // removed. The reference check skips rewriting /Parent when nothing changes, and
                // null assigns null to /Parent.
                if (value != parent)
                {
                    parent = value;
                    if (parent != null)
                    {
                        dictionary[PdfNames.Parent] = parent.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }

        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return folders;
            }
        }

        public PdfPortfolioItemAttributes PortfolioAttributes
        {
            get
            {
                return portfolioAttributes;
            }
            set
            {
                if (portfolioAttributes != value)
                {
                    portfolioAttributes = value;
                    if (portfolioAttributes != null)
                    {
                        // Stores the attributes' own dictionary under /CI, so later changes made
                        // through the attributes object show up in this folder's dictionary.
                        dictionary[PdfNames.CI] = portfolioAttributes.CosDictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        public PdfImage Thumbnail
        {
            get
            {
                return thumbnail;
            }
            set
            {
                if (thumbnail != value)
                {
                    thumbnail = value;
                    if (thumbnail != null)
                    {
                        // The image's stream is stored under /Thumb.
                        dictionary[PdfNames.Thumb] = thumbnail.CosStream;
                    }
                    else
                    {
                        dictionary[PdfNames.Thumb] = null;
                    }
                }
            }
        }

        #endregion Public Properties.

        #region Internal Methods.

        internal int GetMaxId()
        {
            // Starts at -1, so a subtree in which no folder has an /ID returns -1, because Id also
            // reads as -1 when absent. For example, a root with id 0 and children with ids 3 and 1
            // returns 3.
            int maxId = -1;
            int id = Id;
            if (maxId < id)
            {
                maxId = id;
            }
            for (int i = 0; i < folders.Count; i++)
            {
                PdfPortfolioFolder folder = folders[i];
                int childMaxId = folder.GetMaxId();
                if (maxId < childMaxId)
                {
                    maxId = childMaxId;
                }
            }
            return maxId;
        }

        /// <summary>
        /// Numbers the subtree in pre-order and advances the caller's counter. With nextId 5 on a
        /// root whose children are A (with one child) and B, the root gets 5, A gets 6, A's child
        /// gets 7, B gets 8, and nextId ends at 9. Any /ID values already present are overwritten.
        /// </summary>
        internal void AssignIds(ref int nextId)
        {
            Id = nextId;
            nextId = nextId + 1;
            for (int i = 0; i < folders.Count; i++)
            {
                PdfPortfolioFolder folder = folders[i];
                folder.AssignIds(ref nextId);
            }
        }

        /// <summary>
        /// Pre-order search that stops at the first match and returns null when no folder in the
        /// subtree matches. Because a missing /ID reads as -1, searching for -1 returns the first
        /// folder that has no id.
        /// </summary>
        internal PdfPortfolioFolder FindById(int id)
        {
            PdfPortfolioFolder result = null;
            if (Id == id)
            {
                result = this;
            }
            else
            {
                for (int i = 0; i < folders.Count; i++)
                {
                    PdfPortfolioFolder folder = folders[i];
                    result = folder.FindById(id);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        #endregion Internal Methods.
    }
}
