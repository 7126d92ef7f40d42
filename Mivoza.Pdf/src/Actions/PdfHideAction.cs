using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents Hide PDF action.
    /// </summary>
    public class PdfHideAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfHideAction"/> class.
        /// </summary>
        public PdfHideAction()
        {
            this.CosAction[Core.PdfNames.S] = Core.PdfNames.Hide;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfHideAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfHideAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
        }

        /// <summary>
        /// Gets or sets the fully qualified name of the affected field.
        /// </summary>
        public string FieldName
        {
            get
            {
                // Returns an empty string when /T is absent.
                return this.CosAction.GetStringValue("/T", "");
            }
            set
            {
                // A null value is passed straight into a PdfCosString.
                this.CosAction[Core.PdfNames.T] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets value that specify whether to hide or show the specified annotations.
        /// </summary>
        public bool Hide
        {
            get
            {
                // A missing /H reads as true, so a fresh action hides the field unless told
                // otherwise.
                return this.CosAction.GetBoolValue("/H", true);
            }
            set
            {
                this.CosAction[Core.PdfNames.H] = new PdfCosBoolean(value);
            }
        }
    }
}
