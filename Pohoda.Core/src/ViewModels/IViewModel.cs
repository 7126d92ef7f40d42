/*
 * The base view model contract on top of MvvmCross IMvxViewModel. It adds after-appearance, busy
 * and progress contracts, property change notification and a title. It also carries untyped init
 * parameters and view context, progress items identified by Guid, keyboard hiding, closing and
 * navigation.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using JetBrains.Annotations;
using MvvmCross.ViewModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public interface IViewModel : IMvxViewModel, IAfterViewAppearedRegistrar, IBusyActionSupportViewModel, IProgressIndicatorViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the title.
        /// </summary>
        string Title { get; }

        object InitParameters { get; set; }
        object ViewContext { get; set; }

        /// <summary>
        /// Takes an untyped object, like the object-typed InitParameters and ViewContext.
        /// </summary>
        void Prepare(object parameters);

        void UpdateProgressItemText(Guid progressItemId, string message);

        void NotifyHideKeyboard();

        void CloseSelf();

        void EnqueueProgressItem(ProgressItem item);

        void ClearProgressItem(Guid id);

        void OnClosed();

        void HandleDataInitializationAfterViewIsCreated();

        bool CheckIfSynchronizationInProgress(string actionText);

        Task NavigateTo<TViewModel>(NavigationParentItemDetail parameters) where TViewModel : IMvxViewModel<NavigationParentItemDetail>;

        /// <summary>
        /// This overload is synchronous and generic over its parameter type, which must be a
        /// reference type. The other NavigateTo returns a Task and always passes a
        /// NavigationParentItemDetail.
        /// </summary>
        void NavigateTo<TViewModel, TParameters>(TParameters parameters) where TViewModel : IMvxViewModel<TParameters> where TParameters : class;
    }
}
