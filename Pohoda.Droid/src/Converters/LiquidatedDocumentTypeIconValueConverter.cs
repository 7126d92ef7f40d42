/*
 * Picks an icon for a liquidated document from its type: issue slips, issued invoices with their
 * credit and debit notes, received invoices including advances, and received orders.
 */
using Pohoda.Core.DataModels;
using Velsara.Common.Constants.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class LiquidatedDocumentTypeIconValueConverter : MvxValueConverter<DocumentTypeEnum, int>
    {
        protected override int Convert(DocumentTypeEnum value, Type targetType, object parameters, CultureInfo culture)
        {
            switch (value)
            {
                case DocumentTypeEnum.IssueSlip:
                    return Resource.Drawable.ic_document_13;

                case DocumentTypeEnum.IssuedInvoice:
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    return Resource.Drawable.ic_document_2;

                case DocumentTypeEnum.ReceivedInvoice:
                case DocumentTypeEnum.ReceivedInvoiceAdvance:
                    return Resource.Drawable.ic_document;

                case DocumentTypeEnum.ReceivedOrder:
                    return Resource.Drawable.material_icon_menu_ic3_activated;
            }

            // Every other DocumentTypeEnum value returns 0, which Android treats as no resource.
            return 0;
        }
    }
}
