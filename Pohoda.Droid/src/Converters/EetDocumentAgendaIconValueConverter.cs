/*
 * Gives the agenda icon drawable id for an EET document's type. Issued invoices and sale vouchers
 * each get their own icon, and every other document type converts to 0.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    public class EetDocumentAgendaIconValueConverter : MvxValueConverter<DocumentTypeForFilterEnum, int>
    {
        protected override int Convert(DocumentTypeForFilterEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DocumentTypeForFilterEnum.IssuedInvoice: return Resource.Drawable.issued_invoices;
                case DocumentTypeForFilterEnum.SaleVoucher: return Resource.Drawable.sales_vouchers;
            }

            return default;
        }
    }
}
