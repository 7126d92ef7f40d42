// Stand-in for Mono.Android's Android.App.Activity and ContextThemeWrapper: the lifecycle methods
// that ActivityHost and Instrumentation drive as Android does (paused while another activity comes in
// front, stopped once it is covered, restarted when it is brought back), the content view inflated from the
// app's own layout resources, starting other activities (for a result).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    [Register("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
    public class ContextThemeWrapper : ContextWrapper
    {
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : ContextThemeWrapper
    {
        ActionBar actionBar;
        View contentView;
        IMenu optionsMenu;

        public virtual Intent Intent { get; set; }
        public virtual ActionBar ActionBar => actionBar ??= new ActionBar();
        public virtual Application Application => Application.Instance;
        public virtual LayoutInflater LayoutInflater => new LayoutInflater(this);
        public virtual MenuInflater MenuInflater => new MenuInflater(this);
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; internal set; }
        public Result ResultCode { get; private set; } = Result.Canceled;
        public Intent ResultData { get; private set; }
        internal Activity CallingActivity { get; set; }
        internal int? RequestCode { get; set; }
        internal bool IsStarted { get; set; }
        internal bool IsResumed { get; set; }
        /// <summary>Started once and stopped since (a fragment added now waits for the restart).</summary>
        internal bool IsStopped { get; set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPostResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual bool OnMenuOpened(int featureId, IMenu menu) => true;
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// The options menu of the action bar as it shows now: made when first asked for, and again once invalidated (a menu
        /// that shows is made again on the main thread, as Android does before the next input).
        /// </summary>
        public IMenu OptionsMenu { get { lock (menuTurn) return optionsMenu ??= CreateOptionsMenu(); } }

        /// <summary>Held while the menu is made or dropped: one made from an earlier state is dropped only once it is done.</summary>
        readonly object menuTurn = new object();

        public virtual void InvalidateOptionsMenu()
        {
            bool shown;
            lock (menuTurn)
            {
                shown = optionsMenu != null;
                optionsMenu = null; // before the rebuild is posted: called off the main thread, the rebuild could otherwise run first and be dropped
            }
            if (shown)
                Android.OS.Looper.MainLooper.Post(() => { if (!IsFinishing && !IsDestroyed) _ = OptionsMenu; });
        }

        private protected virtual IMenu CreateOptionsMenu()
        {
            var menu = new Menu();
            OnCreateOptionsMenu(menu);
            return menu;
        }

        /// <summary>As a tap on an item of the options menu (or of a sub-menu): its own listener, else OnOptionsItemSelected.</summary>
        public bool PerformOptionsItemSelected(IMenuItem item) =>
            item.IsEnabled && ((item as MenuItem)?.Listener?.OnMenuItemClick(item) == true || OptionsItemSelected(item));

        private protected virtual bool OptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
        public virtual void OnBackPressed() => Finish();

        public string Title { get; set; }

        /// <summary>The view of the content that has the focus, if any.</summary>
        public View CurrentFocus => Focused(contentView);

        static View Focused(View view)
        {
            if (view == null || view.IsFocused)
                return view;
            for (var i = 0; view is ViewGroup group && i < group.ChildCount; i++)
                if (Focused(group.GetChildAt(i)) is View focused)
                    return focused;
            return null;
        }

        public virtual void SetContentView(int layoutResID) => Window.Content = contentView = LayoutInflater.Inflate(layoutResID, null);

        public virtual void SetContentView(View view) => Window.Content = contentView = view;

        public T FindViewById<T>(int id) where T : View => contentView?.FindViewById<T>(id);

        public View FindViewById(int id) => contentView?.FindViewById<View>(id);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityHost.StartActivity(this, intent, requestCode);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityHost.Finish(this);
        }

        /// <summary>Goes up to the parent activity: this one finishes, which shows the one beneath it.</summary>
        public virtual bool OnNavigateUp()
        {
            Finish();
            return true;
        }

        /// <summary>Finishes this activity and those beneath it in the task.</summary>
        public void FinishAffinity()
        {
            foreach (var activity in ActivityHost.Beneath(this))
                activity.Finish();
            Finish();
        }

        public void RunOnUiThread(Action action) => action();
    }

    [Register("android/app/ActionBar", DoNotGenerateAcw = true)]
    public class ActionBar : Java.Lang.Object
    {
        public bool IsShowing { get; private set; } = true;
        public virtual void Hide() => IsShowing = false;
        public virtual void Show() => IsShowing = true;
    }
}
