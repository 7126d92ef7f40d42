/*
 * Tracks parent view models with adding, lookup of the top one, removal of the top one by type,
 * clearing, and the name of the previous one.
 */
using System;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.ParentViewModelProvider
{
    public interface IParentViewModelProvider
    {
        void AddParentViewModel(IParentViewModel viewModel);

        IParentViewModel GetTopParentViewModel();

        void RemoveTopParentViewModel(Type viewModelType);

        void ClearAll();

        string GetPreviousParentViewModelName();
    }
}
