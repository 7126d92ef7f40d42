/*
 * Reads, builds defaults for and saves the user's main menu layout, which has an issued list and a
 * received list. Saved user settings take priority. When none exist, default lists are built, and
 * the user's default agenda is moved to the front of any list that contains its menu item.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.ViewModelServices
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class MainMenuItemsSettingsViewModelService
    {
        public MainMenuItemsSettings GetMainMenuItemsSettings()
        {
            // A null saved value gives the defaults, which are returned but not saved here.
            return SettingsProvider.UserSettings.GetMainMenuItemsSettings() ?? GetDefaultMainMenuSettings();
        }

        public MainMenuItemsSettings GetDefaultMainMenuSettings()
        {
            return new MainMenuItemsSettings(GetDefaultMainMenuIssuedItemsList(), GetDefaultMainMenuReceivedItemsList());
        }

        public void SaveMainMenuItemsSettings(MainMenuItemsSettings menuItemsSettings)
        {
            SettingsProvider.UserSettings.SetMainMenuItemsSettings(menuItemsSettings);
        }

        private List<MainMenuItemTypeEnum> GetDefaultMainMenuIssuedItemsList()
        {
            // Default issued order; TrySetDefaultAgenda may then move one entry to the front.
            var issuedDefaultList = new List<MainMenuItemTypeEnum>
            {
                MainMenuItemTypeEnum.IssuedInvoices,
                MainMenuItemTypeEnum.ReceivedOrders,
                MainMenuItemTypeEnum.SaleVouchers,
                MainMenuItemTypeEnum.IssuedAdvanceInvoices,
                MainMenuItemTypeEnum.IssueSlips,
                MainMenuItemTypeEnum.IssuedOffers,
                MainMenuItemTypeEnum.AdvanceInvoiceTaxDocuments,
                MainMenuItemTypeEnum.DocumentTemplates
            };

            TrySetDefaultAgenda(issuedDefaultList);

            return issuedDefaultList;
        }

        private List<MainMenuItemTypeEnum> GetDefaultMainMenuReceivedItemsList()
        {
            var receivedDefaultList = new List<MainMenuItemTypeEnum>
            {
                MainMenuItemTypeEnum.ReceivedInvoices
            };

            TrySetDefaultAgenda(receivedDefaultList);

            return receivedDefaultList;
        }

        private void TrySetDefaultAgenda(List<MainMenuItemTypeEnum> list)
        {
            // Converts the session's default agenda to a menu item type, called with
            // IssuedInvoices as an argument; if the conversion fails, the list keeps its default
            // order.
            if (!App.Session.UserInfo.DefaultAgenda.TryConvertToEnum<DefaultAgendaEnum, 
                    MainMenuItemTypeEnum>(MainMenuItemTypeEnum.IssuedInvoices, out var defaultAgendaEnum))
                return;

            // Moves the item only when the list contains it and it is not already first. For
            // example, IssueSlips in the issued list moves from fifth to first and the others keep
            // their relative order, while the received list, which lacks it, is unchanged.
            if (list.Contains(defaultAgendaEnum) && list[0] != defaultAgendaEnum)
            {
                list.Remove(defaultAgendaEnum);
                list.Insert(0, defaultAgendaEnum);
            }
        }
    }
}
