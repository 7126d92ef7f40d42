/*
 * A numerical series assigned to a device, holding its formats and next number. For display, the
 * device placeholder, a bracketed run of the device symbol in DocumentNumberFormat, is turned into
 * bold HTML. The matching characters of the next document number are located through the position
 * of that placeholder. Title adds the cash register shortcut when one is set.
 */
#region Usings

using System.Text.RegularExpressions;
using Velsara.Common.Extensions;
using System;
using Pohoda.Core.Constants;

#endregion

namespace Pohoda.Core.DataModels.NumericalSeries.DeviceTransfer
{
    public class DeviceNumericalSeriesDto
    {
        #region Properties

        /// <summary>
        /// A null, empty or whitespace shortcut leaves just the Description, without empty
        /// parentheses.
        /// </summary>
        public string Title => this.CashRegisterShortcut.IsNullOrWhiteSpace() ? this.Description : $"{this.Description} ({this.CashRegisterShortcut})";

        public string Description { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public int UserOrder { get; set; }

        public int DeviceOrder { get; set; }

        public int DocumentNumberOrder { get; set; }

        public string NextDocumentNumber { get; set; }

        public string HtmlNextDocumentNumber
        {
            get
            {
                // The HTML is cached only when a placeholder was found. Later changes to the
                // format or the number do not refresh it.
                if (this.htmlNextDocumentNumber == null)
                {
                    // Only the first placeholder is used, even though HtmlDocumentNumberFormat
                    // bolds every match.
                    var match = Regex.Match(DocumentNumberFormat, GetDevicePlaceholderRegex());

                    if (match.Success)
                    {
                        // Group 0 includes the opening bracket, so this is the bracket's index.
                        // Group 1 is the symbol run without brackets, so this is its length.
                        var deviceIndex = match.Groups[0].Index;

                        var deviceLength = match.Groups[1].Length;

                        // The square brackets are stripped from the format text before the
                        // placeholder. This maps the position onto NextDocumentNumber, which is
                        // assumed to line up with the format minus its brackets. Example: 6 format
                        // characters before the placeholder, 2 of them brackets, give a position
                        // of 4. A 3-symbol placeholder then bolds characters 4 to 6 of the number.
                        var boldStartPosition = Regex.Replace(this.DocumentNumberFormat.Substring(0, deviceIndex), "[\\[\\]]", "").Length;

                        // NextDocumentNumber must be at least boldStartPosition plus deviceLength
                        // characters long. Otherwise Substring throws ArgumentOutOfRangeException.
                        var numberPrefix = NextDocumentNumber.Substring(0, boldStartPosition);

                        var nextNumber = NextDocumentNumber.Substring(boldStartPosition, deviceLength);

                        var numberSuffix = NextDocumentNumber.Substring(boldStartPosition + deviceLength);

                        this.htmlNextDocumentNumber = $"{numberPrefix}<b>{nextNumber}</b>{numberSuffix}";
                    }
                    else
                    {
                        // Without a placeholder the plain number is returned uncached, so the
                        // regex runs again on every read.
                        return NextDocumentNumber;
                    }
                }

                return this.htmlNextDocumentNumber;
            }
        }

        public string DocumentNumberFormat { get; set; }

        public string HtmlDocumentNumberFormat
        {
            get
            {
                var placeholderRegex = GetDevicePlaceholderRegex();
                // Each placeholder, brackets included ($0), is wrapped in bold tags. The result is
                // recomputed on every read.
                return Regex.Replace(this.DocumentNumberFormat, placeholderRegex, "<b>$0</b>");
            }
        }

        public string DeviceDocumentNumberFormat { get; set; }

        #endregion

        #region Static methods

        private static string GetDevicePlaceholderRegex()
        {
            // The doubled braces become literal braces, so the pattern reads: an opening bracket,
            // the device symbol repeated between the minimum and maximum length, then a closing
            // bracket. The symbol run is captured as group 1.
            return string.Format("\\[({0}{{{1},{2}}})\\]", NumericalSeriesConstants.DeviceSymbol, NumericalSeriesConstants.DeviceMinLength, NumericalSeriesConstants.DeviceMaxLength);
        }

        #endregion

        #region Properties

        public bool IsOnline { get; set; }

        public int DocumentType { get; set; }

        public Guid? CashRegisterGuid { get; set; }

        public string CashRegisterShortcut { get; set; }

        public DateTime ModifiedDate { get; set; }

        #endregion

        #region Fields

        private string htmlNextDocumentNumber;

        #endregion
    }
}
