/*
 * Shows the fiscal (eKasa) icon only for sale vouchers, and only when the app reports that the
 * fiscal module is supported.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.Converters
{
    public class DocumentEKasaIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            // A null document fails the type test and collapses the icon, the same as a
            // non-voucher.
            return AppFeatureDetection.IsFiscalModuleSupported && value is SaleVoucher ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }
    }
}
