/*
 * Maps an advance invoice's tax document creation status to an Android drawable resource id for
 * MvvmCross bindings. The checks run one after another and return on the first match, so each
 * status gets exactly one icon, and only the last return covers values that match none of them.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Every status not matched below, including unknown values, falls through to the green reverse
    /// tax document icon.
    /// </summary>
    public class AdvanceInvoiceTaxDocumentCreationStatusIconValueConverter : MvxValueConverter<AdvanceInvoiceTaxDocumentCreationStatusEnum, int>
    {
        protected override int Convert(AdvanceInvoiceTaxDocumentCreationStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == AdvanceInvoiceTaxDocumentCreationStatusEnum.BuildingOfTaxDocument)
                return Resource.Drawable.state_tax_document;

            if (value == AdvanceInvoiceTaxDocumentCreationStatusEnum.PrepareTaxDocument)
                return Resource.Drawable.state_prepare_tax_document;

            if (value == AdvanceInvoiceTaxDocumentCreationStatusEnum.FinishedSuccessfully)
                return Resource.Drawable.state_advanced_invoice_tax_document;

            // AlreadyCreated gets the black variant of the reverse tax document icon, while
            // everything unmatched falls to the green variant below; change one without the other
            // and the two cases stop looking different.
            if (value == AdvanceInvoiceTaxDocumentCreationStatusEnum.AlreadyCreated)
                return Resource.Drawable.state_black_reverse_tax_document;

            return Resource.Drawable.state_green_reverse_tax_document;
        }
    }
}
