using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Picks the icon for a main menu entry by its type.
    /// </summary>
    public class MainMenuItemDroidIconValueConverter : MvxValueConverter<MainMenuItemTypeEnum, int>
    {
        protected override int Convert(MainMenuItemTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Issue slips and issued offers have Slovak-specific icons.
                case MainMenuItemTypeEnum.ZAK_Z:
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_icon_issue_slip_sk : Resource.Drawable.material_icon_issue_slip;

                // This entry shares the settings icon with Settings.
                case MainMenuItemTypeEnum.PavucEvidence:
                    return Resource.Drawable.material_icon_settings;

                case MainMenuItemTypeEnum.Company_Switch:
                    return Resource.Drawable.material_transfer_company;

                case MainMenuItemTypeEnum.ReceivedOrder:
                    return Resource.Drawable.material_icon_received_order;

                case MainMenuItemTypeEnum.WBL_E:
                    return Resource.Drawable.material_icon_warehouse;

                case MainMenuItemTypeEnum.VFA:
                    return Resource.Drawable.material_icon_issued_invoice;

                case MainMenuItemTypeEnum.PrehledPary:
                    return Resource.Drawable.material_icon_partners;

                case MainMenuItemTypeEnum.WIU_NA:
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_issued_offer_sk : Resource.Drawable.material_issued_offer;

                case MainMenuItemTypeEnum.CenikSkladoveKarty:
                    return Resource.Drawable.material_pricelist;

                case MainMenuItemTypeEnum.CashIssued_Withdrawal:
                    return Resource.Drawable.material_icon_cash_issued_withdrawal;

                case MainMenuItemTypeEnum.CashIssued_Deposit:
                    return Resource.Drawable.material_icon_cash_issued_deposit;

                case MainMenuItemTypeEnum.SaleVoucher:
                    return Resource.Drawable.material_icon_menu_sale_voucher;

                case MainMenuItemTypeEnum.PPD:
                    return Resource.Drawable.material_icon_received_invoice;

                case MainMenuItemTypeEnum.Uoctovani:
                    return Resource.Drawable.material_icon_accounting;

                case MainMenuItemTypeEnum.ReceivedOffer:
                    return Resource.Drawable.material_icon_received_offer;

                case MainMenuItemTypeEnum.Settings:
                    return Resource.Drawable.material_icon_settings;

                // Types without a case return 0 and get no icon.
                default: break;
            }
            //postup vynechava typy, co se korektne nezobrazuji v hlavnim menu
            return 0;
        }
    }
}
