/*
 * Turns a bound document into icon visibility, showing the icon only for issued invoices of the
 * IssuedInvoice type and collapsing it otherwise.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class IssuedInvoiceIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument document, object parameter, CultureInfo culture)
        {
            // The as-cast gives null for a null document and for any document not implementing
            // IIssuedInvoice, so both reach the collapsed branch.
            IIssuedInvoice issuedInvoice = document as IIssuedInvoice;
            // Only issued invoices of the IssuedInvoice type show the icon. Non-invoices and other
            // invoice types collapse it.
            if (issuedInvoice == null || !issuedInvoice.InvoiceType.In(InvoiceTypeEnum.IssuedInvoice))
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
