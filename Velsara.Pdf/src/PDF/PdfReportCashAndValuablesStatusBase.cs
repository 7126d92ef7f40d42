/*
 * Adds the period line shared by cash-and-valuables status reports: the opening date and time on
 * the left and the closing date and time on the right, at font size 9.
 */
using System.Collections.Generic;
using Velsara.Common.Models;
using Velsara.Common.Models.Reports;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Resources;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
    public abstract class PdfReportCashAndValuablesStatusBase<TReportData> : PdfReportCommon<TReportData>
    where TReportData : CashAndValuablesStatusBaseReportBase
    {
        #region Ctor
        protected PdfReportCashAndValuablesStatusBase(TReportData reportData, Dictionary<string, object> context, string createdInLabel)
        : base(reportData, context, createdInLabel)
        {
        }

        #endregion

        protected override double AddHeadDetailLine(double usedHeight)
        {
            FontRegular.Size = 9;
            StringAppearance.Font = FontRegular;
            StringLayout.Y = usedHeight;
            // Both date strings start with a space so they can be appended directly to their
            // labels.
            var openShiftDateString = $" {ReportData.StartOfPeriodForDeadline.ToShortDateString()} {ReportData.StartOfPeriodForDeadline.ToShortTimeString()}";
            var shiftOpenedInfo = GetLocalizedString("CashBoxOpenedAtDate") + openShiftDateString;
            // A period with no end date gives an empty string, which leaves only the closed label.
            var closeDateString = ReportData.EndOfPeriodForDeadline.HasValue ? $" {ReportData.EndOfPeriodForDeadline.Value.ToShortDateString()} {ReportData.EndOfPeriodForDeadline.Value.ToShortTimeString()}" : string.Empty;
            var shiftClosedInfo = GetLocalizedString("CashBoxClosedAtDate") + closeDateString;

            var openShiftMessageMeasure = PdfTextEngine.MeasureString(shiftOpenedInfo, FontRegular);
            this.DrawText(shiftOpenedInfo, openShiftMessageMeasure, this.AbsoluteSidePadding);

            var openShiftDateMeasure = PdfTextEngine.MeasureString(openShiftDateString, FontRegular);
            var closeShiftMessageMeasure = PdfTextEngine.MeasureString(shiftClosedInfo, FontRegular);
            // Without a closing date, the label is shifted left by the opening date's width, as if
            // a date of that width followed it. For example, width 600, padding 30, label 60 and
            // date 70 gives 440.
            var shiftClosedX = this.PdfPage.Width - this.AbsoluteSidePadding - closeShiftMessageMeasure.Width - (closeDateString == string.Empty ? openShiftDateMeasure.Width : 0);
            DrawText(shiftClosedInfo, closeShiftMessageMeasure, shiftClosedX);

            // The line takes twice the text height, which leaves one line of space below it.
            return usedHeight + (openShiftMessageMeasure.Height * 2);
        }
    }
}
