/*
 * Company settings tab whose info text embeds the settings URL from AppUrlProvider. Refresh
 * re-raises Company so bindings read it again.
 */
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsCompanyChildViewModel : SettingsChildViewModelBase
    {
        private string? settingsInfoText;
        /// <summary>
        /// The text is built on first read and cached, so later URL changes are not picked up.
        /// </summary>
        public string SettingsInfoText => settingsInfoText ??= string.Format(SharedStrings.SettingsSetText, Mvx.IoCProvider.Resolve<AppUrlProvider>().GetAppUrl(AppUrlTypeEnum.Settings));

        public void Refresh()
        {
            RaisePropertyChanged(nameof(Company));
        }
    }
}
