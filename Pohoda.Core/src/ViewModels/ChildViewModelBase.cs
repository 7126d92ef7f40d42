/*
 * Base for view models shown inside a parent. The parent is found lazily through
 * IParentViewModelProvider and keyboard hiding is forwarded to it. Subclasses must handle parent
 * messages and may override the data and property-change hooks, whose defaults do nothing.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using MvvmCross;

namespace Pohoda.Core.ViewModels
{
    public abstract class ChildViewModelBase<TParentViewModel> : ViewModelBase<NavigationParentItemDetail>, IChildViewModel
        where TParentViewModel : class, IViewModel
    {
        private TParentViewModel parent;

        public abstract void HandleParentChange(ParentDataObjectChanged message);

        public abstract void HandleDataChange(ParentDataChanged message);

        public TParentViewModel Parent
        {
            get
            {
                // The first non-null result is kept. The cast throws if the top parent is not a
                // TParentViewModel.
                return parent ?? (parent = (TParentViewModel)Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel());
            }
        }

        public virtual Task LoadAdditionalData()
        {
            return Task.CompletedTask;
        }

        public override void NotifyHideKeyboard()
        {
            Parent.NotifyHideKeyboard();
        }

        public virtual void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
        }
    }
}
