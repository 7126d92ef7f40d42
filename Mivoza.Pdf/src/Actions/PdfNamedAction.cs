using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents Named PDF action.
    /// </summary>
    public class PdfNamedAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfNamedAction"/> class.
        /// </summary>
        public PdfNamedAction()
        {
            this.CosAction[Core.PdfNames.S] = Core.PdfNames.Named;
            // A new named action defaults to NextPage so that /N is never empty.
            this.NamedAction = PdfActionName.NextPage;
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfNamedAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfNamedAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
        }

        /// <summary>
        /// Gets or sets the name of the action to be performed.
        /// </summary>
        public PdfActionName NamedAction
        {
            get
            {
                // A missing or unknown /N reads as FirstPage, so the getter cannot tell an unknown
                // name from a real /FirstPage.
                PdfActionName namedAction = PdfActionName.FirstPage;
                string namedActionStr = this.CosAction.GetStringValue("/N", "");
                if (namedActionStr == "/FirstPage")
                {
                    namedAction = PdfActionName.FirstPage;
                }
                else if (namedActionStr == "/LastPage")
                {
                    namedAction = PdfActionName.LastPage;
                }
                else if (namedActionStr == "/NextPage")
                {
                    namedAction = PdfActionName.NextPage;
                }
                else if (namedActionStr == "/PrevPage")
                {
                    namedAction = PdfActionName.PrevPage;
                }
                else if (namedActionStr == "/Print")
                {
                    namedAction = PdfActionName.Print;
                }
                return namedAction;
            }
            set
            {
                // The enum member name becomes the PDF name; for example, NextPage becomes
                // "/NextPage".
                this.CosAction[Core.PdfNames.N] = Core.PdfNames.GetMatchingName("/" + value.ToString());
            }
        }
    }
}
