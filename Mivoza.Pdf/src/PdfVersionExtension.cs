using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents object of a specific type that is not defined by PDF.
    /// </summary>
    public class PdfVersionExtension
    {
        /// <summary>
        /// Value of extension dictionary.
        /// </summary>
        PdfCosDictionary cosDictionary;

        /// <summary>
        /// Name of developer which defined this type of object.
        /// </summary>
        PdfCosName developerId;

        /// <summary>
        /// Initializes a new instance of the PdfVersionExtension class.
        /// </summary>
        public PdfVersionExtension()
            : this(new PdfCosDictionary())
        {
            // These run after the dictionary constructor, so a new extension always starts with
            // level 3 and base version 1.7 written into the dictionary.
            this.Level = 3;
            this.PdfVersion = PdfVersion.Version17;
        }

        /// <summary>
        /// Initializes a new instance of the PdfVersionExtension class.
        /// </summary>
        /// <param name="extensionDeveloperID">Extension developer ID.</param>
        /// <param name="level">The extension level (revision), which shall be an integer.</param>
        /// <param name="version">The extension version.</param>
        public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
            : this()
        {
            // Chains to the parameterless constructor first, so the defaults are written and then
            // replaced by the given values.
            this.ExtensionDeveloperID = extensionDeveloperID;
            this.Level = level;
            this.PdfVersion = version;
        }

        /// <summary>
        /// Wraps an existing dictionary as is; the developer prefix starts as ADBE and is held only
        /// in this object, not read from the dictionary.
        /// </summary>
        internal PdfVersionExtension(PdfCosDictionary cosDictionary)
        {
            this.cosDictionary = cosDictionary;
            developerId = new PdfCosName("/ADBE");
        }

        /// <summary>
        /// Exposes the wrapped dictionary so the owning document can store it or swap it.
        /// </summary>
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosDictionary;
            }
            set
            {
                this.cosDictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets extension developer ID. (Prefix: ADBE).
        /// </summary>
        public string ExtensionDeveloperID
        {
            get
            {
                return developerId.Value;
            }
            set
            {
                developerId.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets extension level which is revision number if the extension developer has published multiple revisions to the extension.Default value is 3.
        /// </summary>
        public int Level
        {
            get
            {
                // An absent or unreadable level reads as 0.
                return cosDictionary.GetKeyValueAsInt("/ExtensionLevel", 0);
            }
            set
            {
                // Negative levels are stored as 0, so the value kept is never below zero.
                if (value < 0)
                {
                    value = 0;
                }
                cosDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets extension version.Default value is version 1.7 for .pdf files.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion pdfVersion = PdfVersion.Unknown;
                string pdfVersionString = cosDictionary.GetKeyValue("/BaseVersion", "");

                // Any base version other than 1.0 to 1.7 or 2.0, or no entry at all, reads back as
                // Unknown.
                switch (pdfVersionString)
                {
                    case "/1.0":
                        pdfVersion = PdfVersion.Version10;
                        break;
                    case "/1.1":
                        pdfVersion = PdfVersion.Version11;
                        break;
                    case "/1.2":
                        pdfVersion = PdfVersion.Version12;
                        break;
                    case "/1.3":
                        pdfVersion = PdfVersion.Version13;
                        break;
                    case "/1.4":
                        pdfVersion = PdfVersion.Version14;
                        break;
                    case "/1.5":
                        pdfVersion = PdfVersion.Version15;
                        break;
                    case "/1.6":
                        pdfVersion = PdfVersion.Version16;
                        break;
                    case "/1.7":
                        pdfVersion = PdfVersion.Version17;
                        break;
                    case "/2.0":
                        pdfVersion = PdfVersion.Version20;
                        break;
                }
                return pdfVersion;
            }
            set
            {
                // Unknown has no name to write, so it is refused rather than stored.
                if (value == PdfVersion.Unknown)
                {
                    throw new System.ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }

                // Fallback for enum values not listed below, which are then written as 1.4.
                string pdfVersionString = "/1.4";

                switch (value)
                {
                    case PdfVersion.Version10:
                        pdfVersionString = "/1.0";
                        break;
                    case PdfVersion.Version11:
                        pdfVersionString = "/1.1";
                        break;
                    case PdfVersion.Version12:
                        pdfVersionString = "/1.2";
                        break;
                    case PdfVersion.Version13:
                        pdfVersionString = "/1.3";
                        break;
                    case PdfVersion.Version14:
                        pdfVersionString = "/1.4";
                        break;
                    case PdfVersion.Version15:
                        pdfVersionString = "/1.5";
                        break;
                    case PdfVersion.Version16:
                        pdfVersionString = "/1.6";
                        break;
                    case PdfVersion.Version17:
                        pdfVersionString = "/1.7";
                        break;
                    case PdfVersion.Version20:
                        pdfVersionString = "/2.0";
                        break;
                }
                cosDictionary[PdfNames.BaseVersion] = new PdfCosName(pdfVersionString);
            }
        }
    }
}
