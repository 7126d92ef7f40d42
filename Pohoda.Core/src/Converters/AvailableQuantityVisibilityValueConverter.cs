/*
 * Chooses whether the available-quantity display is shown for an item template type: Text
 * templates collapse it, and every other type, including any added later, makes it visible.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels.Enums;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class AvailableQuantityVisibilityValueConverter : MvxBaseVisibilityValueConverter<ItemTemplateTypeEnum>
    {
        protected override MvxVisibility Convert(ItemTemplateTypeEnum value, object parameter, CultureInfo culture)
        {
            if (value != ItemTemplateTypeEnum.Text)
                return MvxVisibility.Visible;
            return MvxVisibility.Collapsed;
        }
    }
}
