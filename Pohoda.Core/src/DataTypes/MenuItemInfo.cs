/*
 * Menu entry with a title, a type, an optional identifier and a selection state. Its Action runs
 * either a supplied delegate or a navigation. Both constructors wrap the work so that each call of
 * the built Action first clears all parent view models through IParentViewModelProvider, resolved
 * from the MvvmCross container at call time, and then runs the work.
 */
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Messaging;
using System;

namespace Pohoda.Core.DataTypes
{
    public class MenuItemInfo : MvxNotifyPropertyChanged
    {
        public string Title { get; set; }

        public string Identifier { get; set; }

        private bool isMenuItemSelected;
        public MainMenuItemTypeEnum MenuItemType { get; set; }

        /// <summary>
        /// The setter is public; assigning a new delegate replaces the wrapper, so parent view
        /// models are no longer cleared first.
        /// </summary>
        public Action Action { get; set; }

        public bool IsMenuItemSelected
        {
            get => isMenuItemSelected;
            set
            {
                // Notifies only when the selection actually changes.
                if (isMenuItemSelected == value)
                {
                    return;
                }

                isMenuItemSelected = value;
                RaisePropertyChanged(() => IsMenuItemSelected);
            }
        }

        public Type TargetViewModelType { get; set; }

        public bool IsMenuButtonHighlightedAfterSelection { get; set; }

        /// <summary>
        /// Delegate-based entry. A null action is allowed, and then only the clearing happens. The
        /// button is not highlighted after selection, and TargetViewModelType stays null.
        /// </summary>
        public MenuItemInfo(string title, MainMenuItemTypeEnum menuItemType, Action action, string identifier = null)
        {
            Title = title;
            MenuItemType = menuItemType;
            Action = () =>
            {
                ClearParentViewModelsAndDoAction(action);
            };

            Identifier = identifier;
            IsMenuButtonHighlightedAfterSelection = false;
        }

        /// <summary>
        /// Navigation entry that records the target view model type and keeps the button
        /// highlighted after selection.
        /// </summary>
        public MenuItemInfo(string title, MainMenuItemTypeEnum menuItemType, Type viewModelType, NavigationParentItemDetail viewModelParam = null, string identifier = null)
        {
            Type targetViewModel = viewModelType;
            Title = title;
            MenuItemType = menuItemType;
            Action = () =>
            {
                ClearParentViewModelsAndDoAction(() =>
                {
                    // Navigates with the given parameter, else with a new, empty
                    // NavigationParentItemDetail each time it is invoked.
                    Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(targetViewModel, viewModelParam ?? new NavigationParentItemDetail());
                });
            };
            TargetViewModelType = targetViewModel;

            Identifier = identifier;
            IsMenuButtonHighlightedAfterSelection = true;
        }

        /// <summary>
        /// Resolves the provider on each call, so the container must be set up before a menu item's
        /// Action runs; a null action is skipped after the clearing.
        /// </summary>
        private void ClearParentViewModelsAndDoAction(Action action)
        {
            Mvx.IoCProvider.Resolve<IParentViewModelProvider>().ClearAll();

            action?.Invoke();
        }
    }
}
