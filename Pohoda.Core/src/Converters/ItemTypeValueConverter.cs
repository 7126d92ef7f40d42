/*
 * Turns an item template type into its localized type label for display.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Converters
{
    public class ItemTypeValueConverter : MvxValueConverter<ItemTemplateTypeEnum, string>
    {
        protected override string Convert(ItemTemplateTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ItemTemplateTypeEnum.Card: return SharedStrings.ITTypeCard;
                case ItemTemplateTypeEnum.Text: return SharedStrings.ITTypeText;
                case ItemTemplateTypeEnum.Product: return SharedStrings.ITTypeProduct;
                case ItemTemplateTypeEnum.Service: return SharedStrings.ITTypeService;
                case ItemTemplateTypeEnum.Complet: return SharedStrings.ITTypeComplet;
                case ItemTemplateTypeEnum.Suite: return SharedStrings.ITTypeSuite;
                // Any value without its own case gets the Text label, the same label as
                // ItemTemplateTypeEnum.Text.
                default: return SharedStrings.ITTypeText;
            }
        }
    }
}
