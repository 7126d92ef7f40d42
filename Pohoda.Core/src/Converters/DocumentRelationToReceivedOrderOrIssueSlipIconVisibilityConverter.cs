/*
 * Controls the relation icon: issued invoices and issue slips never show it, and other documents
 * show it only when the parameter is a boolean true.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Converters
{
    public class DocumentRelationToReceivedOrderOrIssueSlipIconVisibilityConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            // The type test runs first, so for these two types the parameter is ignored.
            if (value is IssuedInvoice || value is IssueSlip)
            {
                return MvxVisibility.Collapsed;
            }

            // A missing or non-bool parameter collapses the icon and is not cast.
            if (!(parameter is bool))
            {
                return MvxVisibility.Collapsed;
            }

            bool canAddImage = (bool)parameter;
            if (!canAddImage)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
