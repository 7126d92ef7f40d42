/*
 * Launch action whose target file and Windows command line live in the action dictionary. FileName
 * is written to two places: an /F file specification dictionary of /Type /Filespec, and the /F
 * entry of the /Win dictionary. It is read back preferring /Win, then the /F dictionary, then a
 * plain /F string. Parameters reads and writes /P inside /Win only, and NewWindow maps to a
 * /NewWindow boolean.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents Launch PDF action.
    /// </summary>
    public class PdfLaunchAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfLaunchAction"/> class.
        /// </summary>
        public PdfLaunchAction()
        {
            this.CosAction[Core.PdfNames.S] = Core.PdfNames.Launch;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfLaunchAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfLaunchAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
        }

        /// <summary>
        /// Gets or sets the file to be launched.
        /// </summary>
        public string FileName
        {
            get
            {
                string result = "";
                PdfCosDictionary winCosfile = this.CosAction[Core.PdfNames.Win] as PdfCosDictionary;
                if (winCosfile != null)
                {
                    // The Windows-specific entry wins when it is present and non-empty.
                    result = winCosfile.GetStringValue("/F", "");
                }
                // An empty /Win /F counts as missing, so the general /F entry is tried next.
                if (result == "")
                {
                    PdfCosDictionary cosFile = this.CosAction[Core.PdfNames.F] as PdfCosDictionary;
                    if (cosFile != null)
                    {
                        result = cosFile.GetStringValue("/F", "");
                    }
                    else
                    {
                        // /F may also be a bare file name string rather than a file specification
                        // dictionary.
                        result = this.CosAction.GetStringValue("/F", "");
                    }
                }
                return result;
            }
            set
            {
                // An existing file specification dictionary is reused and keeps any other keys it
                // holds; only its /F is replaced.
                PdfCosDictionary cosFile = this.CosAction[Core.PdfNames.F] as PdfCosDictionary;
                if (cosFile == null)
                {
                    cosFile = new PdfCosDictionary();
                    cosFile[Core.PdfNames.Type] = Core.PdfNames.Filespec;
                    this.CosAction[Core.PdfNames.F] = cosFile;
                }
                cosFile[Core.PdfNames.F] = new PdfCosString(value);

                // /Win is written too because the getter reads /Win first; otherwise an old /Win
                // /F would hide the new name.
                PdfCosDictionary winCosfile = this.CosAction[Core.PdfNames.Win] as PdfCosDictionary;
                if (winCosfile == null)
                {
                    winCosfile = new PdfCosDictionary();
                    this.CosAction[Core.PdfNames.Win] = winCosfile;
                }
                winCosfile[Core.PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the Windows command line of the application to be launched.
        /// </summary>
        public string Parameters
        {
            get
            {
                string result = "";
                PdfCosDictionary winCosfile = this.CosAction[Core.PdfNames.Win] as PdfCosDictionary;
                if (winCosfile != null)
                {
                    result = winCosfile.GetStringValue("/P", "");
                }
                return result;
            }
            set
            {
                // /Win is created on demand and shared with FileName, so setting either property
                // leaves the other one's entry in place.
                PdfCosDictionary winCosfile = this.CosAction[Core.PdfNames.Win] as PdfCosDictionary;
                if (winCosfile == null)
                {
                    winCosfile = new PdfCosDictionary();
                    this.CosAction[Core.PdfNames.Win] = winCosfile;
                }
                winCosfile[Core.PdfNames.P] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets new window open mode.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                // An absent /NewWindow reads as false.
                return this.CosAction.GetBoolValue("/NewWindow", false);
            }
            set
            {
                this.CosAction[Core.PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
    }
}
