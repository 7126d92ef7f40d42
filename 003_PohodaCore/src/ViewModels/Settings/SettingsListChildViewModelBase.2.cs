using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Settings
{
    /// <summary>
    /// Base for settings lists; adds no behaviour over ListViewModelBase.
    /// </summary>
    public abstract class SettingsListChildViewModelBase<TEntity, TDetailViewModel> : ListViewModelBase<TEntity, TDetailViewModel>
        where TEntity : DataMemberWithGuid, new()
        where TDetailViewModel : EntityViewModelBase<TEntity, NavigationParentItemDetail>
    {
        protected SettingsListChildViewModelBase() {}
    }
}
