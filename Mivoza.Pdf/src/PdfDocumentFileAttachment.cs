/*
 * Wraps a file specification whose embedded-file dictionary points to an embedded file stream, and
 * exposes that chain as one attachment. Payload, MIME type and both dates live on the stream; file
 * name, description and relationship live on the specification. Getters for stream data return
 * null or DateTime.MinValue when a link is missing, and the matching setters build each missing
 * link before writing. Payload, MimeType and Description also refresh the modification time, and
 * FileName keeps a separate name string in step with the specification.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a file attachment.
    /// </summary>
    public class PdfDocumentFileAttachment
    {
        /// <summary>
        /// Root of the chain that holds every value the public properties read and write.
        /// </summary>
        FileSpecification fileSpecification;
        /// <summary>
        /// The FileName setter changes this object's Value rather than replacing it, so whoever
        /// holds the object from NameString sees the new name.
        /// </summary>
        PdfCosString nameString;

        /// <summary>
        /// Initializes new instance of PdfDocumentFileAttachment class.
        /// </summary>
        public PdfDocumentFileAttachment()
        {
            // The whole chain is built up front, so the date setters below find every link already
            // present.
            EmbeddedFileStream embeddedFile = new EmbeddedFileStream();

            EmbeddedFileDictionary embeddedFiles = new EmbeddedFileDictionary();
            embeddedFiles.EmbeddedFile = embeddedFile;

            fileSpecification = new FileSpecification();
            fileSpecification.FileAttachment = embeddedFiles;

            // Written explicitly, so a new attachment carries an /AFRelationship entry from the
            // start.
            this.RelationshipToOwner = PdfFileAttachmentRelationship.Unspecified;

            nameString = new PdfCosString();

            // One timestamp for both, so a new attachment starts with equal creation and modify
            // dates.
            DateTime currentTime = DateTime.Now;
            CreationDate = currentTime;
            ModifyDate = currentTime;
        }

        internal PdfDocumentFileAttachment(PdfCosDictionary dictionary)
        {
            // Here nameString starts empty and is not filled from the dictionary. A date that the
            // loaded entry lacks is set to the current time.
            nameString = new PdfCosString();

            // The date checks below read through this specification, so it must be set first.
            this.fileSpecification = new FileSpecification(dictionary);

            DateTime currentTime = DateTime.Now;
            // MinValue is what the getter returns when a link is missing; the setter then creates
            // that link.
            if (CreationDate == DateTime.MinValue)
            {
                CreationDate = currentTime;
            }
            if (ModifyDate == DateTime.MinValue)
            {
                ModifyDate = currentTime;
            }
        }

        /// <summary>
        /// Initializes new instance of PdfDocumentFileAttachment class.
        /// </summary>
        /// <param name="fileData">Sets PdfDocumentFileAttachment data.</param>
        public PdfDocumentFileAttachment(byte[] fileData) : this()
        {
            // Runs after the parameterless constructor, so the chain exists; a null array throws
            // ArgumentNullException.
            Payload = fileData;
        }

        /// <summary>
        /// Replacing the specification changes what every public property reads and writes from
        /// then on.
        /// </summary>
        internal FileSpecification FileSpec
        {
            get
            {
                return fileSpecification;
            }
            set
            {
                fileSpecification = value;
            }
        }

        /// <summary>
        /// After a replacement, later FileName sets update the new object instead of the old one.
        /// </summary>
        internal PdfCosString NameString
        {
            get
            {
                return nameString;
            }
            set
            {
                nameString = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment relationship to owner.
        /// </summary>
        public PdfFileAttachmentRelationship RelationshipToOwner
        {
            get
            {
                PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;

                // A missing key counts as "/Unspecified"; that name and any name not listed below
                // map to Unspecified.
                string relationshipName = fileSpecification.CosContainer.GetStringValue("/AFRelationship", "/Unspecified");
                if (relationshipName == "/Source")
                {
                    relationship = PdfFileAttachmentRelationship.Source;
                }
                else if (relationshipName == "/Data")
                {
                    relationship = PdfFileAttachmentRelationship.Data;
                }
                else if (relationshipName == "/Alternative")
                {
                    relationship = PdfFileAttachmentRelationship.Alternative;
                }
                else if (relationshipName == "/Supplement")
                {
                    relationship = PdfFileAttachmentRelationship.Supplement;
                }

                return relationship;
            }
            set
            {
                // The enum name gets a slash prefix, e.g. Supplement becomes /Supplement, matching
                // the strings the getter compares.
                fileSpecification.CosContainer["/AFRelationship"] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment data.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                byte[] data = null;

                // Any missing link yields null rather than an exception.
                if (fileSpecification != null && fileSpecification.FileAttachment != null && fileSpecification.FileAttachment.EmbeddedFile != null)
                {
                    data = fileSpecification.FileAttachment.EmbeddedFile.FileData;
                }

                return data;
            }
            set
            {
                // Null is rejected before any link is created, so a failed set leaves the chain as
                // it was.
                if (value == null)
                {
                    throw new ArgumentNullException("Data");
                }

                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.FileAttachment == null)
                {
                    fileSpecification.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpecification.FileAttachment.EmbeddedFile == null)
                {
                    fileSpecification.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }

                fileSpecification.FileAttachment.EmbeddedFile.FileData = value;
                // Both stream times are set to the current time, overwriting a CreationDate set
                // earlier; the two DateTime.Now reads may differ slightly.
                fileSpecification.FileAttachment.EmbeddedFile.CreationTime = DateTime.Now;
                fileSpecification.FileAttachment.EmbeddedFile.ModificationTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileSpecification.FileName;
            }
            set
            {
                // An unchanged name skips the write; otherwise the specification and nameString
                // get the same string.
                if (value != FileName)
                {
                    fileSpecification.FileName = value;
                    nameString.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets file MIME type.
        /// </summary>
        public string MimeType
        {
            get
            {
                string mimeType = null;

                // Same null-tolerant walk as Payload; a missing link gives null.
                if (fileSpecification != null && fileSpecification.FileAttachment != null && fileSpecification.FileAttachment.EmbeddedFile != null)
                {
                    mimeType = fileSpecification.FileAttachment.EmbeddedFile.SubType;
                }

                return mimeType;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.FileAttachment == null)
                {
                    fileSpecification.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpecification.FileAttachment.EmbeddedFile == null)
                {
                    fileSpecification.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }

                fileSpecification.FileAttachment.EmbeddedFile.SubType = value;
                // Changing the MIME type also refreshes the modification time but leaves the
                // creation time.
                fileSpecification.FileAttachment.EmbeddedFile.ModificationTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment description.
        /// </summary>
        public string Description
        {
            get
            {
                return fileSpecification.FileDescription;
            }
            set
            {
                // The description is written first, then ModifyDate is set through its property,
                // which builds any missing stream link.
                fileSpecification.FileDescription = value;
                ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment creation date.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                DateTime creationDate = DateTime.MinValue;

                // A missing link gives DateTime.MinValue, the value the loading constructor treats
                // as unset.
                if (fileSpecification != null && fileSpecification.FileAttachment != null && fileSpecification.FileAttachment.EmbeddedFile != null)
                {
                    creationDate = fileSpecification.FileAttachment.EmbeddedFile.CreationTime;
                }

                return creationDate;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.FileAttachment == null)
                {
                    fileSpecification.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpecification.FileAttachment.EmbeddedFile == null)
                {
                    fileSpecification.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }

                // Only the creation time changes; ModifyDate is not touched.
                fileSpecification.FileAttachment.EmbeddedFile.CreationTime = value;
            }
        }

        /// <summary>
        /// Gets or sets PdfDocumentFileAttachment modify date.
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                DateTime modifyDate = DateTime.MinValue;

                // Same walk as CreationDate; a missing link gives DateTime.MinValue.
                if (fileSpecification != null && fileSpecification.FileAttachment != null && fileSpecification.FileAttachment.EmbeddedFile != null)
                {
                    modifyDate = fileSpecification.FileAttachment.EmbeddedFile.ModificationTime;
                }

                return modifyDate;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.FileAttachment == null)
                {
                    fileSpecification.FileAttachment = new EmbeddedFileDictionary();
                }
                if (fileSpecification.FileAttachment.EmbeddedFile == null)
                {
                    fileSpecification.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
                }

                // Callers such as Description and the constructors reach the stream through this
                // setter.
                fileSpecification.FileAttachment.EmbeddedFile.ModificationTime = value;
            }
        }
    }
}
