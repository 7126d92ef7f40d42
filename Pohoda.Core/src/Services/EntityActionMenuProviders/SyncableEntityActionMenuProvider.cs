/*
 * Base menu for syncable entities, offering sync details and delete by default. Subclasses can
 * override either getter, and returning null removes that action. Sync details hands the entity
 * over through a static cache. Delete goes through the entity's delete service, and the current
 * context decides whether deletion runs in the background.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.DeleteEntity;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public abstract class SyncableEntityActionMenuProvider<TEntity> : EntityActionMenuProviderBase<TEntity> where TEntity : class, ISyncableEntity, IEntity
	{
		protected override IEnumerable<EntityAction> GetEntitySpecificActions()
		{
			yield return GetShowSyncDetailsAction();
			yield return GetDeleteAction();
		}

		protected virtual EntityAction GetShowSyncDetailsAction()
		{
			return new EntityAction(
				text: SharedStrings.ListItemActionSyncDetails,
				action: ShowSyncDetails,
				actionType: ActionTypeEnum.Neutral);
		}

		private Task ShowSyncDetails()
		{
			// The navigation parameter carries no Guid, so the entity is passed through the static
			// cache, which must be set before navigating.
			NavigationStaticCache.CachedObject = Entity;
			return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<EntitySynchronizationInfoViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail());
		}

		protected virtual EntityAction GetDeleteAction()
		{
			// A null entity, or IsDeletable being false, yields no delete action.
			return Entity?.IsDeletable != true ? null : new EntityAction(
				text: SharedStrings.ListItemActionDelete,
				action: Delete,
				actionType: ActionTypeEnum.Destructive);
		}
		
		protected Task Delete()
		{
			// DeleteOnBackground comes from the context set through SetEntityActionContext, or
			// from the default context if none was set.
			return Mvx.IoCProvider.Resolve<IEntityDeleteService<TEntity>>().SetDeleteOnBackground(Context.DeleteOnBackground).ShowDeleteConfirmDialog(Entity);
		}
	}
}
