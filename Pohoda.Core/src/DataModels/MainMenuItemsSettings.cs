/*
 * MainMenuItemsSettings holds two lists of main-menu item types, one for the issued side and one
 * for the received side, assigned once in the constructor. MainMenuItemsSettingsItem wraps a
 * single item type in a bindable object whose type cannot change after construction.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Enums;
using MvvmCross.ViewModels;

namespace Pohoda.Core.DataModels
{
    public class MainMenuItemsSettings
    {
        public List<MainMenuItemTypeEnum> IssuedMainMenuItems { get; private set; }

        public List<MainMenuItemTypeEnum> ReceivedMainMenuItems { get; private set; }

        public MainMenuItemsSettings(List<MainMenuItemTypeEnum> issuedMainMenuItems, List<MainMenuItemTypeEnum> receivedMainMenuItems)
        {
            // The lists are kept as passed in, not copied, so later changes by the caller are
            // visible here. The private setters only prevent replacing the lists.
            IssuedMainMenuItems = issuedMainMenuItems;
            ReceivedMainMenuItems = receivedMainMenuItems;
        }
    }

    public class MainMenuItemsSettingsItem : MvxNotifyPropertyChanged
    {
        public MainMenuItemTypeEnum MainMenuItemType { get; }

        public MainMenuItemsSettingsItem(MainMenuItemTypeEnum menuItemType) => MainMenuItemType = menuItemType;
    }
}
