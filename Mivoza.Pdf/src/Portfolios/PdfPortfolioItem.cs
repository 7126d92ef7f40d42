/*
 * Wraps one embedded file of a portfolio as a file specification whose attachment dictionary holds
 * an embedded file stream, and exposes its payload, name, MIME type, description, dates, custom
 * attributes and folder. Public construction builds the whole chain up front, while the loading
 * constructor wraps an existing dictionary and fills in missing dates. The payload, MIME type and
 * date setters create any missing level of the chain before writing, and Description goes through
 * the ModifyDate setter, so editing these on a partly built or loaded item can add an embedded
 * file stream.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
    /// <summary>
    /// Represents an item inside the portfolio.
    /// </summary>
    public class PdfPortfolioItem
    {
        #region Fields.

        /// <summary>
        /// Root of the spec, attachment and embedded-file chain; Payload, MimeType and both dates
        /// null-check every level, while FileName, Description and Attributes use it directly.
        /// </summary>
        private FileSpecification fileSpec;
        /// <summary>
        /// Kept equal to the spec's file name only by the FileName setter; both constructors start
        /// it as a new empty string and never copy the loaded name into it.
        /// </summary>
        private PdfCosString fileNameString;
        /// <summary>
        /// Stays null for a loaded item whose /CI entry is missing or is not a dictionary.
        /// </summary>
        private PdfPortfolioItemAttributes attributes;
        /// <summary>
        /// Plain back-reference; assigning it writes nothing into the COS objects and does not add
        /// the item to the folder's collection.
        /// </summary>
        private PdfPortfolioFolder folder;

        #endregion Fields.

        #region Constructors.

        public PdfPortfolioItem()
        {
            // Builds the file spec chain: spec, then embedded-file container, then embedded file,
            // so the payload and date setters find every level present.
            EmbeddedFileStream embeddedFile = new EmbeddedFileStream();
            EmbeddedFileDictionary embeddedFiles = new EmbeddedFileDictionary();
            embeddedFiles.EmbeddedFile = embeddedFile;
            fileSpec = new FileSpecification();
            fileSpec.FileAttachment = embeddedFiles;
            fileNameString = new PdfCosString();
            // One captured time gives both dates the same value; two separate DateTime.Now calls
            // could differ.
            DateTime now = DateTime.Now;
            CreationDate = now;
            ModifyDate = now;
        }

        internal PdfPortfolioItem(PdfCosDictionary dictionary)
        {
            // A date that the loaded item lacks is set to the current time; dates stored in the
            // embedded file are kept.
            fileNameString = new PdfCosString();
            this.fileSpec = new FileSpecification(dictionary);
            // The cast with as turns a /CI that is not a dictionary into null, which leaves
            // attributes unset instead of throwing.
            PdfCosDictionary attributesDictionary = dictionary[PdfNames.CI] as PdfCosDictionary;
            if (attributesDictionary != null)
            {
                attributes = new PdfPortfolioItemAttributes(attributesDictionary);
            }
            DateTime now = DateTime.Now;
            // The getter gives MinValue when the embedded file is missing, and the setter then
            // creates the missing levels, so a loaded spec without an embedded file gains one
            // here.
            if (CreationDate == DateTime.MinValue)
            {
                CreationDate = now;
            }
            if (ModifyDate == DateTime.MinValue)
            {
                ModifyDate = now;
            }
        }

        /// <summary>
        /// The dates set by the chained constructor are overwritten moments later by the Payload
        /// setter, and a null array throws only after the full chain exists.
        /// </summary>
        internal PdfPortfolioItem(byte[] data) : this()
        {
            Payload = data;
        }

        #endregion Constructors.

        #region Internal Properties.

        /// <summary>
        /// Replacing this with null is tolerated by Payload, MimeType and the dates, which rebuild
        /// the chain, but FileName, Description and Attributes then throw on access.
        /// </summary>
        internal FileSpecification FileSpec
        {
            get
            {
                return fileSpec;
            }
            set
            {
                fileSpec = value;
            }
        }
        /// <summary>
        /// The FileName setter writes into whatever string object is current, so a replaced object
        /// receives later name changes.
        /// </summary>
        internal PdfCosString NameString
        {
            get
            {
                return fileNameString;
            }
            set
            {
                fileNameString = value;
            }
        }

        #endregion Internal Properties.

        #region Public Properties.

        public byte[] Payload
        {
            get
            {
                byte[] result = null;
                // Returns null when any level of the spec chain is missing, rather than throwing.
                if (fileSpec != null && fileSpec.FileAttachment != null && fileSpec.FileAttachment.EmbeddedFile != null)
                {
                    result = fileSpec.FileAttachment.EmbeddedFile.FileData;
                }
                return result;
            }
            // Each level is created on demand, so a payload can be set even when the spec was
            // replaced or partly built.
            set
            {
                // Null is rejected before any level is created, so a failed assignment leaves the
                // chain as it was.
                if (value == null)
                {
                    throw new ArgumentNullException("Data");
                }
                if (fileSpec == null)
                {
                    fileSpec = new FileSpecification();
                }
                if (fileSpec.FileAttachment == null)
                {
                    fileSpec.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpec.FileAttachment.EmbeddedFile == null)
                {
                    fileSpec.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }
                fileSpec.FileAttachment.EmbeddedFile.FileData = value;
                // Setting a payload resets both dates to the current time.
                fileSpec.FileAttachment.EmbeddedFile.CreationTime = DateTime.Now;
                fileSpec.FileAttachment.EmbeddedFile.ModificationTime = DateTime.Now;
            }
        }

        public string FileName
        {
            get
            {
                // Reads only the file spec; the separate name string is never consulted on read.
                return fileSpec.FileName;
            }
            set
            {
                // The name is written to both the file spec and the separate name string, which
                // must stay equal; an unchanged value skips both writes.
                if (value != FileName)
                {
                    fileSpec.FileName = value;
                    fileNameString.Value = value;
                }
            }
        }

        public string MimeType
        {
            get
            {
                // Null here means the chain is incomplete, or that the embedded file has no
                // subtype set.
                string mimeType = null;
                if (fileSpec != null && fileSpec.FileAttachment != null && fileSpec.FileAttachment.EmbeddedFile != null)
                {
                    mimeType = fileSpec.FileAttachment.EmbeddedFile.SubType;
                }
                return mimeType;
            }
            set
            {
                // Unlike Payload there is no null check, so null is passed on to SubType as given.
                if (fileSpec == null)
                {
                    fileSpec = new FileSpecification();
                }
                if (fileSpec.FileAttachment == null)
                {
                    fileSpec.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpec.FileAttachment.EmbeddedFile == null)
                {
                    fileSpec.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }
                fileSpec.FileAttachment.EmbeddedFile.SubType = value;
                // Changing the MIME type also updates the modification date, but not the creation
                // date.
                fileSpec.FileAttachment.EmbeddedFile.ModificationTime = DateTime.Now;
            }
        }

        public string Description
        {
            get
            {
                return fileSpec.FileDescription;
            }
            set
            {
                // ModifyDate's setter creates missing levels, so setting a description on a spec
                // without an embedded file adds one.
                fileSpec.FileDescription = value;
                // Editing the description also refreshes the modification date.
                ModifyDate = DateTime.Now;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue marks a missing embedded file.
                DateTime date = DateTime.MinValue;
                if (fileSpec != null && fileSpec.FileAttachment != null && fileSpec.FileAttachment.EmbeddedFile != null)
                {
                    date = fileSpec.FileAttachment.EmbeddedFile.CreationTime;
                }
                return date;
            }
            set
            {
                // Only the creation date is written; the modification date and the payload are
                // left untouched.
                if (fileSpec == null)
                {
                    fileSpec = new FileSpecification();
                }
                if (fileSpec.FileAttachment == null)
                {
                    fileSpec.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpec.FileAttachment.EmbeddedFile == null)
                {
                    fileSpec.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }
                fileSpec.FileAttachment.EmbeddedFile.CreationTime = value;
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime date = DateTime.MinValue;
                if (fileSpec != null && fileSpec.FileAttachment != null && fileSpec.FileAttachment.EmbeddedFile != null)
                {
                    date = fileSpec.FileAttachment.EmbeddedFile.ModificationTime;
                }
                return date;
            }
            set
            {
                // Description and MimeType also write this date, so it changes whenever either of
                // them is edited.
                if (fileSpec == null)
                {
                    fileSpec = new FileSpecification();
                }
                if (fileSpec.FileAttachment == null)
                {
                    fileSpec.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpec.FileAttachment.EmbeddedFile == null)
                {
                    fileSpec.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }
                fileSpec.FileAttachment.EmbeddedFile.ModificationTime = value;
            }
        }

        public PdfPortfolioItemAttributes Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                // Assigning the same instance again is skipped; any other value, including an
                // instance wrapping an equal dictionary, rewrites /CI.
                if (attributes != value)
                {
                    attributes = value;
                    // Null removes /CI from the file spec dictionary; the file spec must not be
                    // null here.
                    if (attributes != null)
                    {
                        // The attributes' dictionary is stored by reference, so later edits
                        // through the attributes object show up in this spec's /CI entry.
                        fileSpec.CosContainer[PdfNames.CI] = attributes.CosDictionary;
                    }
                    else
                    {
                        fileSpec.CosContainer[PdfNames.CI] = null;
                    }
                }
            }
        }

        public PdfPortfolioFolder Folder
        {
            get
            {
                return folder;
            }
            set
            {
                // No validation or sync happens here; the caller keeps this in step with the
                // folder tree.
                folder = value;
            }
        }

        #endregion Public Properties.
    }
}
