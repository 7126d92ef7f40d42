using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Settings
{
    /// <summary>
    /// Base for settings lists that open one detail screen type.
    /// </summary>
    public abstract class SettingsListChildViewModelBase<TEntity, TDetailViewModel> : SettingsListChildViewModelBase<TEntity>
        where TEntity : DataMemberWithGuid, new()
        where TDetailViewModel : EntityViewModelBase<TEntity, NavigationParentItemDetail>
    {
        protected SettingsListChildViewModelBase() {}

        /// <summary>
        /// Opens the entity's detail screen; a null entity opens an empty one.
        /// </summary>
        protected override System.Threading.Tasks.Task NavigateToDetail(TEntity entity, bool editable = true)
        {
            return NavigateToAsync<TDetailViewModel>(new NavigationParentItemDetail { Guid = entity?.Guid ?? System.Guid.Empty, Editable = editable });
        }
    }
}
