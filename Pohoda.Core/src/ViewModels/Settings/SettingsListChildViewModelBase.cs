/*
 * Empty generic base for settings list tabs. It fixes the navigation parameter to
 * NavigationParentItemDetail and requires entities with a guid and a parameterless constructor.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.Settings
{
    public abstract class SettingsListChildViewModelBase<TEntity> : ListViewModelBase<TEntity, NavigationParentItemDetail>
        where TEntity : DataMemberWithGuid, new()
    {
    }
}
