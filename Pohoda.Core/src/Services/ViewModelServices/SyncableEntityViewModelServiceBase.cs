/*
 * Gives syncable-entity view-model services shared helpers for sending one entity to the server
 * and pulling related entities from the API. The view model used for context defaults to the top
 * view model, resolved on first access. A caller can pin a specific view model with
 * DoWithViewModel until the returned handler runs its reset action. The user interaction service
 * is resolved once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.ViewModelServices
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class SyncableEntityViewModelServiceBase<TEntity>
        : ISyncableEntityViewModelService
        where TEntity : class, ISyncableEntity, new()
    {
        private IViewModel currentViewModel;
        protected IViewModel CurrentViewModel
        {
            // After the pinned value has been reset to null, the next read resolves the current
            // top view model again and caches it.
            get => currentViewModel ?? (currentViewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel);
            private set => currentViewModel = value;
        }

        private IUserInteractionService userInteractionService;
        protected IUserInteractionService UserInteractionService => userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

        protected SyncManager SyncManager => SyncManager.Instance;

        public UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel)
        {
            CurrentViewModel = viewModel;
            // The handler's action clears the pinned view model, so later reads fall back to the
            // lazy top-view-model lookup.
            return new UsingBlockExecutionHandler(() => CurrentViewModel = null);
        }

        protected async Task<TEntity> SyncEntity(TEntity entity)
        {
            // The entity is flagged as changed before sending.
            entity.Changed();
            var serverResponse = await SyncManager.Instance.SyncSendItem(entity);

            // Only an explicit failure shows an alert and returns the local entity. A null
            // response, or a successful one with null Data, also returns the unchanged input
            // entity.
            if(serverResponse?.IsSuccess == false)
            {
                await UserInteractionService.ShowAlertAsync(serverResponse.ErrorMessage);
                return entity;
            }

            return serverResponse?.Data ?? entity;
        }

        protected async Task<bool> SynchronizeRelatedEntities<TSyncableEntity>(IReadOnlyCollection<Guid> relatedEntityIds)
            where TSyncableEntity : ISyncableEntity, new()
        {
            // An empty id list returns true without calling the API.
            if (relatedEntityIds.Any())
            {
                var serverResponseWrapper = await SyncManager.SynchronizeEntitiesFromApiAsync<TSyncableEntity>(relatedEntityIds);
                if (!serverResponseWrapper.IsSuccess)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
