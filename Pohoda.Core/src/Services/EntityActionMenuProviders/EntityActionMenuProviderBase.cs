/*
 * Shared base for entity action menus. A caller can set a context, then asks for a holder by
 * entity or by Guid. The provider first loads the entity into the Entity property and then builds
 * a holder from MenuMessage and the subclass's actions, with nulls removed. Both MenuMessage and
 * the actions read Entity, so loading must come first. Entity and Context are per-instance state.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	[IocRegisterIncludingInterfacesAsMultiInstance]
	public abstract class EntityActionMenuProviderBase<TEntity> : IEntityActionMenuProvider<TEntity>
		where TEntity : class, IEntity
	{
		#region Private fields

		private IEntityActionContext context;

		#endregion

		#region Abstract members

		protected abstract string MenuMessage { get; }

		protected abstract IEnumerable<EntityAction> GetEntitySpecificActions();

		#endregion

		#region Protected Properties

		protected IEntityActionContext Context
		{
			// Creates a default context lazily when none was set, so Context is not null when read
			// through this getter.
			get => context ?? (context = new DefaultEntityActionContext());
			set => context = value;
		}
		
		protected TEntity Entity { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns this so that setting the context can be chained with GetEntityActionMenuHolder.
		/// </summary>
		public IEntityActionMenuProvider<TEntity> SetEntityActionContext(IEntityActionContext passedContext)
		{
			Context = passedContext;
			return this;
		}

		public async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(TEntity entity)
		{
			await LoadEntityFromDatabase(entity);
			return CreateEntityActionMenuHolder();
		}

		public async Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(Guid entityId)
		{
			await LoadEntityFromDatabase(entityId);
			return CreateEntityActionMenuHolder();
		}

		#endregion

		#region Private helpers

		private IEntityActionMenuHolder CreateEntityActionMenuHolder()
		{
			// Subclasses return null for actions that don't apply, and WhereNotNull removes them
			// here.
			return new EntityActionMenuHolder(MenuMessage, GetEntitySpecificActions().WhereNotNull());
		}

		/// <summary>
		/// An entity that is already fully loaded is used directly. Otherwise it is reloaded by
		/// Guid together with its children.
		/// </summary>
		protected virtual async Task LoadEntityFromDatabase(TEntity entity)
		{
			if (entity.IsWholeEntityLoaded)
			{
				Entity = entity;
			}
			else
			{
				await LoadEntityFromDatabase(entity.Guid);
			}
		}

		private async Task LoadEntityFromDatabase(Guid entityId)
		{
			Entity = await Mvx.IoCProvider.Resolve<IEntityService<TEntity>>().GetEntityWithChildrenAsync(entityId);
		}
		#endregion
	}
}
