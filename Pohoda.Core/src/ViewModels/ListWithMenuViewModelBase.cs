/*
 * Adds two row-interaction hooks to the root entity list: a settable command for menu clicks that
 * the view can bind to, and action menus built per entity through one provider created on demand.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.ViewModels.Messaging;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// MenuClicked has no default value, so it reads null until a subclass or the view assigns a
    /// command.
    /// </summary>
    public abstract class ListWithMenuViewModelBase<TEntity, TInitParameter> : RootListViewModelBase<TEntity, TInitParameter>
        where TEntity : DataMemberWithGuid, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        private IMvxAsyncCommand<ListItemMenuClickEventArgs> menuClicked;
        public IMvxAsyncCommand<ListItemMenuClickEventArgs> MenuClicked
        {
            get
            {
                return menuClicked;
            }
            set
            {
                // Assigning the same command instance again returns early, so no redundant change
                // notification reaches bindings.
                if (menuClicked == value)
                {
                    return;
                }

                menuClicked = value;
                RaisePropertyChanged(() => MenuClicked);
            }
        }

        /// <summary>
        /// This stays null until ActionMenuProvider is first read, and that property fills it; code
        /// that reads this field directly can see null.
        /// </summary>
        IEntityActionMenuProvider<TEntity> actionMenuProvider;
        /// <summary>
        /// The provider is resolved once, on first use, and bound to a grid action context, then
        /// reused for every row.
        /// </summary>
        private IEntityActionMenuProvider<TEntity> ActionMenuProvider => 
            actionMenuProvider ?? (actionMenuProvider = Mvx.IoCProvider.Resolve<IEntityActionMenuProvider<TEntity>>().SetEntityActionContext(new GridEntityActionContext()));

        /// <summary>
        /// Builds the per-row action menu for the entity through that shared provider.
        /// </summary>
        public async virtual Task<IEntityActionMenuHolder> GetEntityActionMenuHolder(TEntity entity) =>
            await ActionMenuProvider.GetEntityActionMenuHolder(entity);

        /// <summary>
        /// Adds nothing beyond the base construction.
        /// </summary>
        protected ListWithMenuViewModelBase()
            : base()
        {
        }
    }
}
