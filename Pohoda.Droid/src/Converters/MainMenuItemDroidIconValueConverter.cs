/*
 * Maps a main menu entry type to its drawable, with Slovak-specific icons for issue slips and
 * issued offers.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class MainMenuItemDroidIconValueConverter : MvxValueConverter<MainMenuItemTypeEnum, int>
    {
        protected override int Convert(MainMenuItemTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MainMenuItemTypeEnum.IssueSlips:
                    // The Slovak flag is read on every conversion, so the icon follows the locale
                    // in effect when the binding updates.
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_icon_issue_slip_sk : Resource.Drawable.material_icon_issue_slip;

                case MainMenuItemTypeEnum.ReceivedOrders:
                    return Resource.Drawable.material_icon_received_order;

                case MainMenuItemTypeEnum.IssuedInvoices:
                    return Resource.Drawable.material_icon_issued_invoice;

                case MainMenuItemTypeEnum.Addressbook:
                    return Resource.Drawable.material_icon_partners;

                case MainMenuItemTypeEnum.IssuedOffers:
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_issued_offer_sk : Resource.Drawable.material_issued_offer;

                case MainMenuItemTypeEnum.ItemTemplates:
                    return Resource.Drawable.material_pricelist;

                // The sale vouchers entry has no Slovak variant here, unlike several sale voucher
                // icons elsewhere.
                case MainMenuItemTypeEnum.SaleVouchers:
                    return Resource.Drawable.material_icon_menu_sale_voucher;

                case MainMenuItemTypeEnum.ReceivedInvoices:
                    return Resource.Drawable.material_icon_received_invoice;

                case MainMenuItemTypeEnum.Settings:
                    return Resource.Drawable.material_icon_settings;

                // Unlisted menu types break out here and reach the 0 below, which Android treats
                // as no resource rather than as a drawable id.
                default: break;
            }
            //postup vynechava typy, co se korektne nezobrazuji v hlavnim menu
            return 0;
        }
    }
}
