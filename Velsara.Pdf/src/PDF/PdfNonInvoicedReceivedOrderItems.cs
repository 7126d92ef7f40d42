/*
 * A non-invoiced items report for received orders: it draws the same partner and document sections
 * as PdfNonInvoicedItems, then appends a localized note. GenerateContent runs the base content
 * first and passes the resulting height to AddNoteSection, so the note follows the last section.
 */
using System.Collections.Generic;
using Velsara.Pdf.Model.NonInvoicedItems;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Represents received order non invoiced items report.
    /// </summary>
    public class PdfNonInvoicedReceivedOrderItems : PdfNonInvoicedItems
    {
        public PdfNonInvoicedReceivedOrderItems(
            NonInvoicedItemsData data,
            Dictionary<string, object> context)
            : base(data, context)
        {
        }

        protected override double GenerateContent(double usedHeightOfPage)
        {
            usedHeightOfPage = base.GenerateContent(usedHeightOfPage);
            usedHeightOfPage = AddNoteSection(usedHeightOfPage);
            return usedHeightOfPage;
        }

        /// <summary>
        /// Writes nothing when there are no partners, matching the base. Otherwise it reserves four
        /// lines of the note's measured height, starting a new page if needed, and draws the text
        /// in a box spanning the width between the side paddings. It does not set a font, so
        /// StringAppearance keeps whichever font was set last.
        /// </summary>
        private double AddNoteSection(double usedHeight)
        {
            if (this.ReportData.NonInvoicedDocumentsOfBusinessPartners == null)
            {
                return usedHeight;
            }

            //Text has 4 lines.
            PdfSize textSize = PdfTextEngine.MeasureString(
                string.Format("{0}", this.GetLocalizedString("NonInvoicedItemsNote")),
                this.FontRegular);
            if (!this.ExistsSpaceOnPage(usedHeight, textSize.Height * 4))
            {
                usedHeight = this.AddPage();
            }

            this.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.StringLayout.X = this.AbsoluteSidePadding;
            this.StringLayout.Y = usedHeight;
            this.StringLayout.Width = this.PdfPage.Width - (2 * this.AbsoluteSidePadding);
            this.StringLayout.Height = textSize.Height * 4;
            this.PdfPage.Graphics.DrawString(
                string.Format("{0}", this.GetLocalizedString("NonInvoicedItemsNote")),
                this.StringAppearance,
                this.StringLayout);

            // The returned height advances by one measured line of the note.
            return usedHeight + textSize.Height;
        }
    }
}
