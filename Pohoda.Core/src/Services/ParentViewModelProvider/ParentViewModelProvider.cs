/*
 * Tracks open parent view models as a last-in, first-out stack, so the newest parent is on top.
 * Callers push when a parent opens and remove by type when it closes. The bottom entry counts as
 * the main view model: RemoveTopParentViewModel never pops it, and only ClearAll empties the
 * stack. The entry just below the top supplies the previous agenda's name.
 */
using Pohoda.Core.Services.AgendaTypeResolver;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using System;
using System.Collections.Concurrent;

namespace Pohoda.Core.Services.ParentViewModelProvider
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ParentViewModelProvider : IParentViewModelProvider
    {
        private ConcurrentStack<IParentViewModel> ParentViewModelStack
        {
            get;
        } = new ConcurrentStack<IParentViewModel>();

        public void AddParentViewModel(IParentViewModel viewModel)
        {
            ParentViewModelStack.Push(viewModel);
        }

        public IParentViewModel GetTopParentViewModel()
        {
            return ParentViewModelStack.TryPeek(out IParentViewModel peekedViewModel) ? peekedViewModel : null;
        }

        public void RemoveTopParentViewModel(Type viewModelType)
        {
            // Pops only when the top is exactly the given type. An empty stack passes this check
            // and is then stopped by the count test below.
            if (ParentViewModelStack.TryPeek(out IParentViewModel peekedViewModel) && peekedViewModel.GetType() != viewModelType)
            {
                return;
            }

            if (ParentViewModelStack.Count <= 1)
            {
                // We do not want to remove the main view model
                return;
            }

            ParentViewModelStack.TryPop(out _);
        }

        public string GetPreviousParentViewModelName()
        {
            if (ParentViewModelStack.Count <= 1)
            {
                return string.Empty;
            }

            try
            {
                IAgendaTypeResolver agendaTypeResolver = MvvmCross.Mvx.IoCProvider.Resolve<IAgendaTypeResolver>();
                // ToArray on a concurrent stack lists entries top first, so index 1 is the parent
                // just beneath the current one. Any failure while resolving or mapping is logged
                // and returns an empty name.
                return agendaTypeResolver.GetAgendaTypeByDetailViewModel(ParentViewModelStack.ToArray()[1].GetType()).ToString("G");
            }
            catch (Exception ex)
            {
                Pohoda.Core.Logging.LogProvider.ErrorLog.LogError(Pohoda.Core.Logging.Models.LoggedError.Create(ex, "Could not determine previous parent view model."));
                return string.Empty;
            }
        }

        public void ClearAll()
        {
            ParentViewModelStack.Clear();
        }
    }
}
