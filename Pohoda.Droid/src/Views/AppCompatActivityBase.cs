/*
 * Gives MvvmCross activities a shared lifecycle. OnCreate turns on hardware acceleration, runs the
 * base creation and copies the view model's title. Any exception there is logged and shown as an
 * error alert instead of ending the activity. Subclass listener hooks are attached when the view
 * model is set or the activity resumes, and detached on pause. A lock-guarded flag makes those two
 * attach paths register the listeners once per visible period. Permission results go to
 * Xamarin.Essentials, then to the app's permission service, then to the base handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Pohoda.Core;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using MvvmCross;
using Pohoda.Core.ViewModels;
using Pohoda.Droid.Services;
using Pohoda.Droid.Services.Permissions;
using Xamarin.Essentials;
using Permission = Android.Content.PM.Permission;

namespace Pohoda.Droid.Views
{
    public class AppCompatActivityBase<TViewModel> : MvxActivity<TViewModel> where TViewModel : class, IViewModel, IMvxViewModel
    {
        /// <summary>
        /// Guards areListenersRegistered, because both OnViewModelSet and OnResume may try to
        /// register listeners.
        /// </summary>
        private readonly object areListenersRegisteredLock = new object();
        /// <summary>
        /// True while subclass listeners are attached. It is set after RegisterViewModelListeners
        /// and cleared in OnPause.
        /// </summary>
        private bool areListenersRegistered;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Set before base.OnCreate, so the window flag is already in place when
                // MvxActivity creation and view-model attachment run.
                Window?.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
                base.OnCreate(bundle);

                //ViewModel is null in case of killing and then restoring the app
                if (ViewModel != null)
                {
                    UpdateTitleByViewModel();
                }
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(OnCreate)}"));
                // The alert task is not awaited, so OnCreate returns as soon as the dialog has
                // been requested.
                Mvx.IoCProvider.Resolve<DroidUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.UnspecifiedError);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // This runs on every start, including a return from the background, and, like
            // OnCreate and OnPause, checks ViewModel for null.
            this.ViewModel?.HandleDataInitializationAfterViewIsCreated();
        }

        protected override void OnPause()
        {
            if (ViewModel != null)
            {
                // Detaching and clearing the flag happen only when a view model exists; with a
                // null ViewModel the flag keeps its value.
                UnregisterViewModelListeners();

                lock (areListenersRegisteredLock)
                {
                    areListenersRegistered = false;
                }
            }

            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();

            lock (areListenersRegisteredLock)
            {
                // On first start OnViewModelSet has usually set the flag already, so this does
                // nothing. After a pause the flag is false, and the listeners are attached again
                // here.
                if (ViewModel != null && !areListenersRegistered)
                {
                    RegisterViewModelListeners();
                    areListenersRegistered = true;
                }
            }
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // The view model gets this activity as its context on every assignment, even when the
            // listeners are already registered and the method returns early.
            this.ViewModel.ViewContext = this;

            lock (areListenersRegisteredLock)
            {
                if (areListenersRegistered)
                    return;

                RegisterViewModelListeners();
                areListenersRegistered = true;
            }
        }

        private void UpdateTitleByViewModel()
        {
            Title = ViewModel.Title;
        }

        /// <summary>
        /// Empty hook; subclasses such as TabbedEditableActivity subscribe to view-model events
        /// here and call base first.
        /// </summary>
        protected virtual void RegisterViewModelListeners()
        {
        }

        /// <summary>
        /// Empty hook that undoes RegisterViewModelListeners; it is called from OnPause only while
        /// ViewModel is non-null.
        /// </summary>
        protected virtual void UnregisterViewModelListeners()
        {
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Essentials gets the result first, so its own permission requests complete before the
            // app's permission service sees the same codes.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Mvx.IoCProvider.Resolve<DroidPermissionService>().OnPermissionResponse(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
