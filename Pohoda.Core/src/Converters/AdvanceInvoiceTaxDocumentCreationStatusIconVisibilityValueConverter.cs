/*
 * Decides, through an MvvmCross visibility binding on a document, whether the icon for an advance
 * invoice's tax document creation status is shown or collapsed.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class AdvanceInvoiceTaxDocumentCreationStatusIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            // Hidden when the feature is off, the value is not an AdvanceInvoice, or no tax
            // document status is set.
            if (!AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported) { return MvxVisibility.Collapsed; }

            // A null value or any document type other than AdvanceInvoice gives null here, so both
            // cases end Collapsed on the next line.
            var specifiedDocument = value as AdvanceInvoice;
            if (specifiedDocument == null || specifiedDocument.AdvanceInvoiceTaxDocumentCreationStatus == AdvanceInvoiceTaxDocumentCreationStatusEnum.None) { return MvxVisibility.Collapsed; }

            return MvxVisibility.Visible;
        }
    }
}
