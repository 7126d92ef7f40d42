/*
 * View model for the account screen. It exposes the session's user info, a delete-account notice
 * and a command that opens the main menu items settings.
 */
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.ViewModels.MainMenuSettings;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public class AccountViewModel : ViewModelBase<NavigationParentItemDetail>
    {
        /// <summary>
        /// Read once when the view model is created, so a later session change is not reflected
        /// here.
        /// </summary>
        private readonly UserInfo userInfo = App.Session.UserInfo;

        private string deleteAccountInfoText;

        public UserInfo UserInfo => userInfo;

        public override string Title => SharedStrings.AccountTitle;

        public string DeleteAccountInfoText
        {
            get
            {
                // Built on first read and then stored. It places the account URL from
                // AppUrlProvider into the localized template.
                return deleteAccountInfoText ?? (deleteAccountInfoText = string.Format(
                    SharedStrings.UserAccountDeleteInfoText,
                    Mvx.IoCProvider.Resolve<AppUrlProvider>().GetAppUrl(AppUrlTypeEnum.Account)));
            }
        }

        /// <summary>
        /// A new command is created on each read of this property.
        /// </summary>
        public IMvxAsyncCommand ShowMenuItemsSettingsCommand => new MvxAsyncCommand(NavigateToAsync<MainMenuItemsSettingsViewModel>);
    }
}
