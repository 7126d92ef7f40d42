using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents object which specifies the way the document shall be displayed on the screen.
    /// </summary>
    public class PdfViewerPreferences
    {
        /// <summary>
        /// Map of pdf cos entries.
        /// </summary>
        PdfCosDictionary dictionary;
        /// <summary>
        /// Initializes a new instance of the PdfViewerPreferences class.
        /// </summary>
        public PdfViewerPreferences() : this(new PdfCosDictionary()) { }

        /// <summary>
        /// Reads and writes go straight to this dictionary; nothing is cached, so outside changes
        /// to it show at once.
        /// </summary>
        internal PdfViewerPreferences(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets the underlying dictionary of viewer preferences.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide the viewer application’s tool bars when the document is active. Default value is false.
        /// </summary>
        public bool HideToolbar
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.HideToolbar, false);
            }
            set
            {
                dictionary[PdfNames.HideToolbar] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide the viewer application’s menu bar when the document is active. Default value is false.
        /// </summary>
        public bool HideMenubar
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.HideMenubar, false);
            }
            set
            {
                dictionary[PdfNames.HideMenubar] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide user interface elements in the document’s window (such as scroll bars and navigation controls), leaving only the document’s contents displayed. Default value is false.
        /// </summary>
        public bool HideWindowUI
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.HideWindowUI, false);
            }
            set
            {
                dictionary[PdfNames.HideWindowUI] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to resize the document’s window to fit the size of the first displayed page. Default value is false.
        /// </summary>
        public bool FitWindow
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.FitWindow, false);
            }
            set
            {
                dictionary[PdfNames.FitWindow] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to position the document’s window in the center of the screen. Default value is false. Note: This members should be used in conjunction with the FitWindow member, otherwise the FitWindow member will override the CenterWindow member.
        /// </summary>
        public bool CenterWindow
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.CenterWindow, false);
            }
            set
            {
                dictionary[PdfNames.CenterWindow] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the window’s title bar should display the document title taken from the Title entry. Default value is false. If false the title bar shall instead display the name of the PDF file containing the document.
        /// </summary>
        public bool DisplayDocumentTitle
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.DisplayDocTitle, false);
            }
            set
            {
                dictionary[PdfNames.DisplayDocTitle] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets display mode of how to display document on exiting full-screen mode. Default value UseNone - Neither document outline nor thumbnail images visible.
        /// </summary>
        public PdfDisplayMode NonFullScreenPageMode
        {
            get
            {
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;
                // A missing entry reads as UseNone, and so does any unrecognized name.
                string pageModeKey = dictionary.GetKeyValueAsString(PdfNames.NonFullScreenPageMode, "/UseNone");

                if (pageModeKey == "/UseNone")
                {
                    displayMode = PdfDisplayMode.UseNone;
                }
                else if (pageModeKey == "/UseOutlines")
                {
                    displayMode = PdfDisplayMode.UseOutlines;
                }
                else if (pageModeKey == "/UseThumbs")
                {
                    displayMode = PdfDisplayMode.UseThumbs;
                }
                else if (pageModeKey == "/FullScreen")
                {
                    displayMode = PdfDisplayMode.FullScreen;
                }
                else if (pageModeKey == "/UseOC")
                {
                    displayMode = PdfDisplayMode.UseOC;
                }
                else if (pageModeKey == "/UseAttachments")
                {
                    displayMode = PdfDisplayMode.UseAttachments;
                }
                return displayMode;
            }
            set
            {
                // Writes only when the value differs from what reads back, so an absent entry is
                // not added just to hold the default.
                if (this.NonFullScreenPageMode != value)
                {
                    // The stored name is the enum member's name with a leading slash, so
                    // UseOutlines is written as /UseOutlines; the names above must match the
                    // member names.
                    dictionary[PdfNames.NonFullScreenPageMode] = new PdfCosName("/" + value);
                }
            }
        }

        /// <summary>
        /// Gets or sets page scaling option to be selected by default when a print dialog is displayed.
        /// </summary>
        public PdfPrintScaling PrintScaling
        {
            get
            {
                PdfPrintScaling printScaling = PdfPrintScaling.AppDefault;
                // Any name other than AppDefault or None reads as AppDefault.
                string printScalingKey = dictionary.GetKeyValueAsString(PdfNames.PrintScaling, "/AppDefault");

                if (printScalingKey == "/AppDefault")
                {
                    printScaling = PdfPrintScaling.AppDefault;
                }
                else if (printScalingKey == "/None")
                {
                    printScaling = PdfPrintScaling.None;
                }
                return printScaling;
            }
            set
            {
                // Skips the write when the value already reads back the same, so an absent entry
                // stays absent for the default.
                if (this.PrintScaling != value)
                {
                    dictionary[PdfNames.PrintScaling] = new PdfCosName("/" + value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the paper handling option to use when printing the file from the print dialog. If set to None, the entry is removed and the default value will be used.
        /// </summary>
        public PdfDuplexPrinting DuplexPrinting
        {
            get
            {
                PdfDuplexPrinting duplexPrinting = PdfDuplexPrinting.None;
                // A missing entry reads as None; an unrecognized duplex name also reads as None.
                string duplexMode = dictionary.GetKeyValueAsString(PdfNames.Duplex, "/None");

                if (duplexMode == "/None")
                {
                    duplexPrinting = PdfDuplexPrinting.None;
                }
                else if (duplexMode == "/Simplex")
                {
                    duplexPrinting = PdfDuplexPrinting.Simplex;
                }
                else if (duplexMode == "/DuplexFlipLongEdge")
                {
                    duplexPrinting = PdfDuplexPrinting.DuplexFlipLongEdge;
                }
                else if (duplexMode == "/DuplexFlipShortEdge")
                {
                    duplexPrinting = PdfDuplexPrinting.DuplexFlipShortEdge;
                }
                return duplexPrinting;
            }
            set
            {
                if (this.DuplexPrinting != value)
                {
                    if (value == PdfDuplexPrinting.None)
                    {
                        // None is never written as a name; assigning null to the entry is how None
                        // is stored, leaving the viewer's default in effect.
                        dictionary[PdfNames.Duplex] = null;
                    }
                    else
                    {
                        // The enum member name becomes the stored name, for example Simplex
                        // becomes /Simplex.
                        dictionary[PdfNames.Duplex] = new PdfCosName("/" + value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PDF file shall specify that its page size and orientation match that of the currently selected paper in the printer’s paper tray. Default value is false.
        /// </summary>
        public bool PickTrayByPdfSize
        {
            get
            {
                return dictionary.GetKeyValueAsBool(PdfNames.PickTrayByPDFSize, false);
            }
            set
            {
                dictionary[PdfNames.PickTrayByPDFSize] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the pair of integers to be used by the Print dialog when the dialog is displayed to the user. The integers are the first and last pages in the file to be printed. If set to null field would be not set to PDF file, so that application can set its default.
        /// </summary>
        public int[] PrintPageRange
        {
            get
            {
                int[] printPageRange = null;

                PdfCosArray printPageRangeArray = dictionary[PdfNames.PrintPageRange] as PdfCosArray;

                if (printPageRangeArray != null)
                {
                    // Returns null when the entry is absent or not an array.
                    printPageRange = printPageRangeArray.ToIntArray();
                }
                return printPageRange;
            }
            set
            {
                if (value == null)
                {
                    dictionary[PdfNames.PrintPageRange] = null;
                }
                else
                {
                    // The array holds first and last page pairs, so an odd length such as 3 is
                    // rejected; an empty array passes.
                    if ((value.Length % 2) == 1)
                    {
                        throw new ArgumentException("PrintPageRange array must have an even number of elements.");
                    }
                    // The array is stored as given; page values are not checked against the
                    // document.
                    dictionary[PdfNames.PrintPageRange] = new PdfCosArray(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of copies to be printed when the print dialog is displayed. Default value is 1.
        /// </summary>
        public int NumberOfCopies
        {
            get
            {
                // A missing or unreadable entry reads as one copy; the setter accepts any integer,
                // including zero or negatives.
                return dictionary.GetKeyValueAsInt("/NumCopies", 1);
            }
            set
            {
                dictionary[PdfNames.NumCopies] = new PdfCosNumber(value);
            }
        }
    }
}
