/*
 * Shows the payment icon for issued, advance and received invoices, and hides it for every other
 * document type and for null.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Converters
{
    public class DocumentPaymentIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            // IIssuedInvoice is tested as an interface, so any document type implementing it shows
            // the icon.
            return value is IIssuedInvoice || value is AdvanceInvoice || value is ReceivedInvoice ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }
    }
}
