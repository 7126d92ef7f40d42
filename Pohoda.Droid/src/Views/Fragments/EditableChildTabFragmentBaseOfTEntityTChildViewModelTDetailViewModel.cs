/*
 * Acts as the base for editable tabs inside an entity detail screen. Each tab is bound to a child
 * view model whose Parent is the detail view model. Only while the fragment is resumed does it
 * listen to the parent's property changes, and a change of IsInEditMode goes to the subclass's
 * EnableUISpecific so that it can enable or disable its inputs. Subclasses also supply CheckError,
 * which the detail screen can reach through the task-returning CheckFragmentForErrors. The helper
 * CheckEditTexts turns edit-text error text into a focused field.
 */
using System;
using System.ComponentModel;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Math = System.Math;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class EditableChildTabFragmentBase<TEntity, TChildViewModel, TDetailViewModel> :
        MvxFragment<TChildViewModel>, IDetailCheckableFragment
        where TEntity : DataMemberWithGuid, new()
        where TChildViewModel : ChildViewModelBase<TDetailViewModel>
        where TDetailViewModel :
        EntityViewModelBase<TEntity,
            NavigationParentItemDetail>
    {
        public abstract void EnableUISpecific(bool isEnabled);
        public abstract bool CheckError();

        /// <summary>
        /// Wraps the synchronous check in a completed task to fit the checkable-fragment contract.
        /// Any alerts a subclass shows are not waited for.
        /// </summary>
        public System.Threading.Tasks.Task<bool> CheckFragmentForErrors() => System.Threading.Tasks.Task.FromResult(CheckError());

        public bool IsInitialized { get; set; }

        /// <summary>
        /// Returns true if any given field has non-blank error text. The first such field in array
        /// order gets focus.
        /// </summary>
        protected bool CheckEditTexts(EditText[] multiLineTextViews)
        {
            var viewWithError = Array.Find(multiLineTextViews,
                x => !string.IsNullOrWhiteSpace(((TextView) x).Error)) as View;
            if (viewWithError == null) return false;
            if (Activity != null)
            {
                // Focus is requested 200 ms later through the view's message queue, and only while
                // the fragment is attached to an activity. The method returns true either way.
                viewWithError.PostDelayed(() => { viewWithError.RequestFocus(); }, 200);
            }

            return true;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // The MvvmCross setup has to be in place before the base OnCreate, which attaches the
            // view model.
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing in OnResume and unsubscribing in OnPause keeps the handler count
            // balanced. Edit-mode changes made while the fragment is paused are not applied to it.
            AddEventHandlers();
        }

        public override void OnPause()
        {
            RemoveEventHandlers();
            base.OnPause();
        }

        protected virtual void AddEventHandlers()
        {
            // If Parent is null at resume, nothing is subscribed. The same null check on pause
            // avoids removing a handler that was never added.
            if (ViewModel?.Parent != null)
            {
                ((IMvxNotifyPropertyChanged) ViewModel.Parent).PropertyChanged += HandleViewModelChanges;
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            if (ViewModel?.Parent != null)
            {
                ((IMvxNotifyPropertyChanged) ViewModel.Parent).PropertyChanged -= HandleViewModelChanges;
            }
        }

        /// <summary>
        /// Other parent property changes are ignored. Only IsInEditMode switches the tab's UI.
        /// </summary>
        private void HandleViewModelChanges(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.Parent.IsInEditMode)))
            {
                EnableUISpecific(ViewModel.Parent.IsInEditMode);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Members are disposed only on an explicit Dispose, not when the finalizer runs.
                this.DisposeAllDisposableMembers();
            }

            base.Dispose(disposing);
        }
    }
}
