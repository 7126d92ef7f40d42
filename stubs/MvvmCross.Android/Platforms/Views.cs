// Stand-in for MvvmCross.Platforms.Android.Views (MvxActivity, MvxSplashScreenActivity, IMvxAndroidView)
// and .Views.Fragments (MvxFragment, MvxDialogFragment): the view takes its view model (the instance
// the presenter handed it, or one loaded for its request), binds its layout to it, and tells it its
// lifecycle (created, appearing/appeared, disappearing/disappeared, destroyed).
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner
    {
    }

    public class MvxActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxAndroidView, IMvxLayoutInflaterHolder
    {
        IMvxViewModel viewModel;

        public MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflaterHolder(LayoutInflater));
        }

        protected MvxActivity(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : this() { }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                BindingContext.DataContext = value;
                OnViewModelSet();
            }
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            // Setting DataContext changes only what bindings see, and ViewModel keeps its own
            // field. In MvvmCross, ViewModel is read back from DataContext.
            set => BindingContext.DataContext = value;
        }

        protected virtual void OnViewModelSet() { }

        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            base.OnCreate(bundle);
            if (ViewModel == null)
                ViewModel = MvxAndroidViewPresenter.ViewModelFor(Intent, ViewModelType);
            ViewModel?.ViewCreated();
        }

        protected virtual Type ViewModelType => null;

        public override void SetContentView(int layoutResID) => SetContentView(this.BindingInflate(layoutResID, null));

        protected override void OnStart()
        {
            base.OnStart();
            ViewModel?.ViewAppearing();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy(IsFinishing);
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxActivity<TViewModel> : MvxActivity, IMvxView where TViewModel : IMvxViewModel
    {
        public MvxActivity() { }
        protected MvxActivity(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override Type ViewModelType => typeof(TViewModel);
    }

    /// <summary>Shows its layout, runs the app assembly's setup, and starts the app (IMvxAppStart).</summary>
    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        readonly int resourceId;

        protected MvxSplashScreenActivity(int resourceId) { this.resourceId = resourceId; }

        protected override void OnCreate(Bundle bundle)
        {
            // Setup runs to completion on the UI thread before the layout is shown. MvvmCross's
            // splash screen shows its layout and initializes setup in the background, starting the
            // app once that completes.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext, GetType().Assembly).EnsureInitialized();
            base.OnCreate(bundle);
            if (resourceId != 0)
                SetContentView(resourceId);
        }

        protected override void OnResume()
        {
            base.OnResume();
            RunAppStart(null);
        }

        protected virtual void RunAppStart(Bundle bundle)
        {
            // Start runs on every resume and gets no hint. MvvmCross's splash screen starts the
            // app only while IMvxAppStart.IsStarted is false, and it passes the hint from
            // GetAppStartHint.
            if (Mvx.IoCProvider.TryResolve<IMvxAppStart>(out var start))
                start.Start();
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public interface IMvxFragmentView : IMvxView, IMvxBindingContextOwner
    {
    }

    public static class MvxFragmentExtensions
    {
        /// <summary>Makes sure the app's setup has run before the fragment binds (a fragment can be made before any activity).</summary>
        public static void EnsureSetupInitialized(this IMvxFragmentView fragmentView) =>
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(global::Android.App.Application.Context).EnsureInitialized();
    }

    public class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxFragmentView, IMvxLayoutInflaterHolder
    {
        IMvxViewModel viewModel;

        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        public new LayoutInflater LayoutInflater => base.LayoutInflater;

        public IMvxViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                if (BindingContext != null)
                    BindingContext.DataContext = value;
                OnViewModelSet();
            }
        }

        public object DataContext
        {
            get => BindingContext?.DataContext;
            set
            {
                if (BindingContext != null)
                    BindingContext.DataContext = value;
            }
        }

        protected virtual void OnViewModelSet() { }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            BindingContext ??= new MvxAndroidBindingContext(context, this, viewModel);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel?.ViewCreated();
        }

        public override void OnStart()
        {
            base.OnStart();
            viewModel?.ViewAppearing();
        }

        public override void OnResume()
        {
            base.OnResume();
            viewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            viewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            viewModel?.ViewDisappeared();
            base.OnStop();
        }

        public override void OnDestroy()
        {
            viewModel?.ViewDestroy(true);
            BindingContext?.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment, IMvxView where TViewModel : IMvxViewModel
    {
        public MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public class MvxDialogFragment : AndroidX.Fragment.App.DialogFragment, IMvxFragmentView, IMvxLayoutInflaterHolder
    {
        IMvxViewModel viewModel;

        public MvxDialogFragment() { }
        protected MvxDialogFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        public new LayoutInflater LayoutInflater => base.LayoutInflater;

        public IMvxViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                if (BindingContext != null)
                    BindingContext.DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet() { }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            BindingContext ??= new MvxAndroidBindingContext(context, this, viewModel);
        }

        /// <summary>
        /// The dialog reports only its destruction to the view model, with no ViewCreated,
        /// appearing or disappearing calls. MvvmCross's dialog fragment sends those as MvxFragment
        /// does.
        /// </summary>
        public override void OnDestroy()
        {
            viewModel?.ViewDestroy(true);
            BindingContext?.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxDialogFragment<TViewModel> : MvxDialogFragment, IMvxView where TViewModel : IMvxViewModel
    {
        public MvxDialogFragment() { }
        protected MvxDialogFragment(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
