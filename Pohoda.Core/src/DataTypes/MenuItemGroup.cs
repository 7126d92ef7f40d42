/*
 * Group of menu items that, when it is a dropdown, shows only the first few items until it is
 * expanded.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.DataTypes
{
    public class MenuItemGroup
    {
        /// <summary>
        /// Number of items shown while a dropdown group is collapsed.
        /// </summary>
        private const int CollapsedMenuGroupItemCount = 3;

        public List<MenuItemInfo> MenuItems { get; }

        public bool IsDropdownMenu { get; set; }

        public bool IsMenuExpanded { get; set; }

        public string GroupName { get; set; }

        public bool IsGroupSeparatorAllowed { get; set; }

        public MenuItemGroup(params MenuItemInfo[] menuItems)
        {
            MenuItems = new List<MenuItemInfo>();
            MenuItems.AddRange(menuItems);
            // New groups allow a separator until a caller turns it off.
            IsGroupSeparatorAllowed = true;
        }

        public void AddMenuItem(MenuItemInfo item)
        {
            MenuItems.Add(item);
        }

        /// <summary>
        /// A non-dropdown or expanded group returns the live MenuItems list. A collapsed dropdown
        /// with five items yields only the first three.
        /// </summary>
        public IEnumerable<MenuItemInfo> GetMenuItemsToDisplay()
        {
            if (!IsDropdownMenu || IsMenuExpanded)
            {
                return MenuItems;
            }

            return MenuItems.Take(CollapsedMenuGroupItemCount);
        }
    }
}
