/*
 * Renders a date as text for a variable's output format section. GetText copies the section's
 * format text and replaces each marker span with the date part its token names, starting from the
 * highest Order. Without a section it falls back to a fixed day, month and year pattern.
 * GetFormattedDate maps each token to a date part, and an unknown token throws
 * NotImplementedException.
 */
using System;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.DependencyInjection;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat
{
    [StwDi.Transient]
    public class DocumentTemplateVariableOutputFormatter : IDocumentTemplateVariableOutputFormatter
    {
        #region Constants

        /// <summary>
        /// Used only when no format section exists: 5 March 2024 renders as "5. 3. 2024".
        /// </summary>
        private const string DefaultDateFormat = "d. M. yyyy";

        #endregion Constants

        #region Public Methods

        public string GetText(VariableDefinitionOutputFormatSection variableOutputSection, DateTime date)
        {
            if (variableOutputSection == null) return date.ToString(DefaultDateFormat);

            var result = variableOutputSection.SourceText;
            // If Order rises with position, replacing the highest first keeps the indices of the
            // remaining markers valid, because only text after them changes length. For "d.m.yyyy"
            // on 5 March 2024, the steps give "d.m.2024", then "d.3.2024", then "5.3.2024".
            // Markers must be non-null.
            foreach (var marker in variableOutputSection.Markers.OrderByDescending(i => i.Order))
            {
                // Substring is performed two times. Reason is that we are changing the end index.
                var textAfterMarker = result.Substring(marker.EndIndex + 1);
                result = result.Substring(0, marker.StartIndex) + GetFormattedDate(date, marker.Variable) + textAfterMarker;
            }

            return result;
        }

        #endregion Public Methods

        #region Private Methods

        private string GetFormattedDate(DateTime date, string format)
        {
            // A null or empty token falls back to DateTime's general format, which includes the
            // time of day.
            if (string.IsNullOrEmpty(format)) return date.ToString(format);

            switch (format)
            {
                // Single-letter tokens use the Day and Month numbers directly, because a
                // one-character format string such as "d" selects a standard pattern rather than
                // the day.
                case Constants.DocumentTemplateVariableFormatFragment.DayShort:
                    return date.Day.ToString();

                case Constants.DocumentTemplateVariableFormatFragment.DayLong:
                    return date.ToString("dd");

                case Constants.DocumentTemplateVariableFormatFragment.MonthLong:
                    return date.ToString("MM");

                case Constants.DocumentTemplateVariableFormatFragment.MonthShort:
                    return date.Month.ToString();

                case Constants.DocumentTemplateVariableFormatFragment.MonthText:
                    return date.ToString("MMMM");

                case Constants.DocumentTemplateVariableFormatFragment.YearLong:
                    return date.ToString("yyyy");

                case Constants.DocumentTemplateVariableFormatFragment.YearShort:
                    return date.ToString("yy");

                case Constants.DocumentTemplateVariableFormatFragment.Quarter:
                    return date.GetQuarter().ToString();

                default:
                    throw new NotImplementedException("DocumentTemplateVariableOutputFormatter - GetFormattedDate - value: '" + format + "'");
            }
        }

        #endregion Private Methods
    }
}
