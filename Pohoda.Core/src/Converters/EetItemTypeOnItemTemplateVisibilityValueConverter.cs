/*
 * Shows an item template's EET item-type field only when EET is enabled in the session's device
 * settings and the template's type is Card, Service or Text. Disabled EET, a null template or any
 * other type collapses it. The session setting is read before the null check, so App.Session must
 * be available even when no template is bound.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class EetItemTypeOnItemTemplateVisibilityValueConverter : MvxBaseVisibilityValueConverter<ItemTemplate>
    {
        protected override MvxVisibility Convert(ItemTemplate itemTemplate, object parameter, CultureInfo culture)
        {
            if (!App.Session.DeviceSettings.IsEetEnabled ||
                itemTemplate == null ||
                !itemTemplate.Type.In(ItemTemplateTypeEnum.Card, ItemTemplateTypeEnum.Service, ItemTemplateTypeEnum.Text))
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
