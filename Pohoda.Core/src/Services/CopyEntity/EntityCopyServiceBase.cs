/*
 * Drives one copy request for any Guid-identified entity. It stores the entity, asks whether
 * copying is allowed, confirms with the user, shows a busy indicator, lets subclasses adjust the
 * entity, then runs their copy step. Subclasses supply CopyMessage and Copy and may override
 * CanCopy and BeforeCopy, while the order CanCopy, confirmation, BeforeCopy, Copy is fixed here.
 * Any exception is logged and reported as a generic error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.BusyActionActivator;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.CopyEntity
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class EntityCopyServiceBase<TEntity> : IEntityCopyService<TEntity>
        where TEntity : IGuidSupport
    {
        /// <summary>
        /// Replaced on each confirmed request after the previous one is cancelled; subclasses pass
        /// its token to their clone operation.
        /// </summary>
        protected CancellationTokenSource CloneCancellationTokenSource;
        private IUserInteractionService userInteractionService;
        private IBusyActionActivatorService busyActionActivatorService;
        private IBusyActionSupportViewModel viewModel;

        protected TEntity Entity { get; private set; }

        protected IUserInteractionService UserInteractionService =>
            this.userInteractionService ?? (this.userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

        private IBusyActionActivatorService BusyActionActivatorService =>
            this.busyActionActivatorService ?? (this.busyActionActivatorService = Mvx.IoCProvider.Resolve<IBusyActionActivatorService>());

        /// <summary>
        /// Resolved on first use and kept, so it stays the view model that was on top at this
        /// instance's first copy.
        /// </summary>
        private IBusyActionSupportViewModel ViewModel =>
            this.viewModel ?? (this.viewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopBusyActionSupportViewModel);

        protected abstract string CopyMessage { get; }

        /// <inheritdoc />
        public async Task CopyEntity(TEntity entity)
        {
            // Set before CanCopy so every later step, overrides included, reads the same entity.
            this.Entity = entity;
            try
            {
                var canCopy = await CanCopy();
                if (!canCopy)
                {
                    return;
                }

                // CopyMessage fills the dialog text's format placeholder.
                var confirmText = string.Format(SharedStrings.DocumentCopyDialog, this.CopyMessage);
                var result = await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.ListItemActionCopy, confirmText);
                if (!result)
                {
                    return;
                }

                CloneCancellationTokenSource?.Cancel();
                CloneCancellationTokenSource = new CancellationTokenSource();

                this.ViewModel.LoadingText = SharedStrings.DocumentCopyLoading;
                this.BusyActionActivatorService.StartBusyAction();

                BeforeCopy();

                await Copy();
            }
            catch (Exception exception)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, GetType().Name + ".CopyEntity"));
                await UserInteractionService.ShowAlertAsync(SharedStrings.UnspecifiedError);
            }
            finally
            {
                // Runs on every exit, including the early returns taken before StartBusyAction.
                this.BusyActionActivatorService.FinishBusyAction();
            }
        }

        protected virtual async Task<bool> CanCopy()
        {
            // Checks the user's rights to add one new entity of this type.
            return await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<TEntity>(1);
        }

        protected abstract Task Copy();

        protected virtual void BeforeCopy()
        {
        }
    }
}
