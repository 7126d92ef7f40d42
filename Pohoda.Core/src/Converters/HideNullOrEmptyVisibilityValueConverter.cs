/*
 * Hides a view for null, blank-string or empty-Guid values, and the parameter chooses how it is
 * hidden.
 */
using System;
using System.Globalization;
using MvvmCross.Base;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class HideNullOrEmptyVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            // A truthy parameter makes empty values Hidden, which keeps their layout space, and
            // otherwise they are Collapsed.
            bool shouldHideLocks = parameter.ConvertToBooleanCore();

            if (value == null)
            {
                return GetNotVisibleStatus(shouldHideLocks);
            }
            if (value is string stringValue && stringValue.IsNullOrWhiteSpace())
            {
                return GetNotVisibleStatus(shouldHideLocks);
            }
            // An empty Guid counts as missing, so Guid.Empty hides the view like null does.
            if (value is Guid guidValue && guidValue.IsEmpty())
            {
                return GetNotVisibleStatus(shouldHideLocks);
            }
            return MvxVisibility.Visible;
        }

        /// <summary>
        /// Maps the parameter to Hidden when true and to Collapsed when false.
        /// </summary>
        private static MvxVisibility GetNotVisibleStatus(bool shouldHide)
        {
            if (!shouldHide)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Hidden;
        }
    }
}
