/*
 * Remote go-to action that points at a destination in another file. The internal constructor reads
 * /D either as an explicit destination array, wrapped as a page-number destination, or as a
 * string. The string is kept only as NamedDestination text, which has no setter. Destination
 * writes back to /D, FileName reads or creates an /F file specification, and NewWindow maps to a
 * /NewWindow boolean.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents RemoteGoTo PDF action.
    /// </summary>
    public class PdfRemoteGoToAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfRemoteGoToAction"/> class.
        /// </summary>
        public PdfRemoteGoToAction()
        {
            this.CosAction[Core.PdfNames.S] = Core.PdfNames.GoToR;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfRemoteGoToAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfRemoteGoToAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
            PdfCosArray array = cosAction[PdfNames.D] as PdfCosArray;
            if (array != null)
            {
                // Every array is treated as a page-number destination here, whatever its first
                // element holds.
                destination = new PdfPageNumberDestination(array);
            }
            else
            {
                PdfCosString nameDest = cosAction[PdfNames.D] as PdfCosString;
                if (nameDest != null)
                {
                    // The name is kept as a plain string, and Destination stays null in this case.
                    namedDestination = nameDest.Value;
                }
            }
        }

        internal string NamedDestination
        {
            get
            {
                return this.namedDestination;
            }
        }

        /// <summary>
        /// Gets or sets destination that is to be jumped to.
        /// </summary>
        public PdfPageNumberDestination Destination
        {
            get
            {
                return this.destination;
            }

            set
            {
                // Assigning the same object again writes nothing.
                if (this.destination != value)
                {
                    this.destination = value;
                    if (this.destination == null)
                    {
                        // Setting null clears /D, which also removes a named destination read
                        // earlier, though namedDestination keeps its old text.
                        this.CosAction[Core.PdfNames.D] = null;
                    }
                    else
                    {
                        this.CosAction[Core.PdfNames.D] = this.destination.DestinationArray;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets file name that specifies the file to retrieve.
        /// </summary>
        public string FileName
        {
            get
            {
                string result = "";
                PdfCosDictionary file = this.CosAction[Core.PdfNames.F] as PdfCosDictionary;
                if (file != null)
                {
                    result = file.GetStringValue("/F", "");
                    // If the file specification's /F is empty, the /UF entry is tried instead.
                    if (result == "")
                    {
                        result = file.GetStringValue("/UF", "");
                    }
                }
                else
                {
                    // Without a dictionary, /F is read as a plain file name string.
                    result = this.CosAction.GetStringValue("/F", "");
                }
                return result;
            }
            set
            {
                PdfCosDictionary file = this.CosAction[Core.PdfNames.F] as PdfCosDictionary;
                if (file == null)
                {
                    file = new PdfCosDictionary();
                    file[Core.PdfNames.Type] = Core.PdfNames.Filespec;
                    this.CosAction[Core.PdfNames.F] = file;
                }
                // Only /F is written, so an existing /UF keeps its old value. The getter still
                // returns the new /F as long as it is non-empty.
                file[Core.PdfNames.F] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets new window open mode.
        /// </summary>
        public bool NewWindow
        {
            get
            {
                return this.CosAction.GetBoolValue("/NewWindow", false);
            }
            set
            {
                this.CosAction[Core.PdfNames.NewWindow] = new PdfCosBoolean(value);
            }
        }
        /// <summary>
        /// This is set only from a string /D in the parsed dictionary.
        /// </summary>
        private string namedDestination;
        private PdfPageNumberDestination destination;
    }
}
