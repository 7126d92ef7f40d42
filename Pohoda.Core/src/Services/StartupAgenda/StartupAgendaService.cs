/*
 * Chooses and opens the screen shown at app start. NavigateToUserDefaultAgenda opens the main
 * menu, then the agenda chosen by GetStartupAgendaInfo, then announces that agenda's view model
 * type through the messenger. A position backup in the company settings that has unsaved changes
 * is restored when its position still resolves to a view model. Otherwise the user's default
 * agenda is used, with the issued invoice list as the fallback. Any exception while reading the
 * backup is logged and also leads to the default agenda.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.AgendaTypeResolver;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.StartupAgenda
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class StartupAgendaService : IStartupAgendaService
    {
        private readonly IMvxNavigationService navigationService;
        private readonly IMvxMessenger messenger;
        private readonly IAgendaTypeResolver agendaTypeResolver;

        public StartupAgendaService(IMvxNavigationService navigationService, IMvxMessenger messenger, IAgendaTypeResolver agendaTypeResolver)
        {
            this.navigationService = navigationService;
            this.messenger = messenger;
            this.agendaTypeResolver = agendaTypeResolver;
        }

        /// <summary>
        /// The awaits keep the order fixed: the agenda screen opens only after the main menu, and
        /// the change message goes out only after the agenda navigation has completed.
        /// </summary>
        public async Task NavigateToUserDefaultAgenda()
        {
            //// Main Menu was not initialized yet.
            await this.navigationService.Navigate<MainMenuViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());

            // This call does not throw for backup problems, because it logs them and falls back to
            // the default agenda.
            ApplicationStartupAgenda startupAgendaInfo = this.GetStartupAgendaInfo();

            // The target type is known only at run time, so the non-generic Navigate overload is
            // used with the chosen parameters.
            await this.navigationService.Navigate(startupAgendaInfo.ViewModelType, startupAgendaInfo.Parameters);

            // Listeners get the same type that was opened, so they can mark the restored or
            // default agenda as selected.
            this.messenger.Publish(new SelectedAgendaChangedMessage(this, startupAgendaInfo.ViewModelType));
        }



        private ApplicationStartupAgenda GetStartupAgendaInfo()
        {
            try
            {
                ApplicationPositionBackup applicationPositionBackup = SettingsProvider.CompanySettings.GetApplicationPositionBackup();

                // A missing backup, or one without unsaved changes, is not restored.
                if (applicationPositionBackup != null && applicationPositionBackup.HasUnsavedChanges)
                    return this.GetRestoredAgendaInfo(applicationPositionBackup);

                return this.CreateDefaultStartupAgendaInfo();
            }
            catch (Exception exception)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, "StartupAgendaService.GetStartupAgendaInfo"));
                return this.CreateDefaultStartupAgendaInfo();
            }
        }

        /// <summary>
        /// Builds navigation parameters that reopen the backed-up entity by its id and ask the
        /// target view model to restore its data.
        /// </summary>
        private ApplicationStartupAgenda GetRestoredAgendaInfo(ApplicationPositionBackup applicationPositionBackup)
        {
            // In case the app closed and the pohoda service was recompiled - this might happen.
            Type viewModelType = this.agendaTypeResolver.GetViewModelByAgendaType(applicationPositionBackup.PositionId);

            // The resolver gives null when the stored position matches no view model, and the
            // default agenda is used instead.
            if (viewModelType == null)
                return this.CreateDefaultStartupAgendaInfo();

            return new ApplicationStartupAgenda
            {
                ViewModelType = viewModelType,
                Parameters = new NavigationParentItemDetail
                {
                    Guid = applicationPositionBackup.EntityId,
                    IsStartupAgenda = true,
                    IsDataRestoreRequested = true
                }
            };
        }

        /// <summary>
        /// Every start without a restore gets this: the default agenda type, marked only as a
        /// startup agenda, with no entity id.
        /// </summary>
        private ApplicationStartupAgenda CreateDefaultStartupAgendaInfo() =>
            new ApplicationStartupAgenda
            {
                ViewModelType = this.GetUserDefaultAgendaViewModel(),
                Parameters = new NavigationParentItemDetail { IsStartupAgenda = true }
            };

        /// <summary>
        /// The user's default agenda setting is converted to an agenda type. When the conversion
        /// fails or gives Unknown, the issued invoice list type set below is kept.
        /// </summary>
        private Type GetUserDefaultAgendaViewModel()
        {
            Type viewModelOfAgenda = typeof(IssuedInvoiceListViewModel);

            if (App.Session.UserInfo.DefaultAgenda.TryConvertToEnum(DataModels.Enums.AgendaTypeEnum.IssuedInvoice, out DataModels.Enums.AgendaTypeEnum defaultAgendaType) && defaultAgendaType != DataModels.Enums.AgendaTypeEnum.Unknown)
                viewModelOfAgenda = this.agendaTypeResolver.GetViewModelByAgendaType(defaultAgendaType);

            return viewModelOfAgenda;
        }
    }
}
