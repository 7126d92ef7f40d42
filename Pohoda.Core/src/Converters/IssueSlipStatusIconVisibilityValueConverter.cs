/*
 * Shows the status icon only for issue slips.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Converters
{
    public class IssueSlipStatusIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            // Null and every other document type collapse the icon.
            if (!(value is IssueSlip))
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
