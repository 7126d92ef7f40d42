// Stand-in for AndroidX.AppCompat (AppCompatActivity with its support action bar, the AppCompat
// AlertDialog, Toolbar, SearchView, PopupMenu, AppCompatEditText, AppCompatResources) and
// Google.Android.Material's toolbar: the AppCompat names over the host's own views and dialogs.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    [Register("androidx/appcompat/app/ActionBar", DoNotGenerateAcw = true)]
    public abstract class ActionBar : Java.Lang.Object
    {
        public abstract string Title { get; set; }
        public abstract string Subtitle { get; set; }
        public abstract bool IsShowing { get; }
        public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp);
        public abstract void SetHomeButtonEnabled(bool enabled);
        public abstract void SetHomeAsUpIndicator(int resId);
        public abstract void SetHomeAsUpIndicator(Drawable indicator);
        public abstract void Hide();
        public abstract void Show();
    }

    internal sealed class ToolbarActionBar : ActionBar
    {
        readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        bool showing = true;

        internal ToolbarActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }

        internal bool DisplayHomeAsUp { get; private set; }
        public override string Title { get => toolbar.Title; set => toolbar.Title = value; }
        public override string Subtitle { get => toolbar.Subtitle; set => toolbar.Subtitle = value; }
        public override bool IsShowing => showing;
        public override void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
        public override void SetHomeButtonEnabled(bool enabled) { }
        public override void SetHomeAsUpIndicator(int resId) { }
        public override void SetHomeAsUpIndicator(Drawable indicator) { }
        /// <summary>
        /// Unlike AppCompat, which shows an up arrow on the toolbar when this is set, this stub
        /// only records the flag, and the two indicator setters and SetHomeButtonEnabled below do
        /// nothing.
        /// </summary>
        public override void Hide() { showing = false; toolbar.Visibility = ViewStates.Gone; }
        public override void Show() { showing = true; toolbar.Visibility = ViewStates.Visible; }
    }

    [Register("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }

        public virtual void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) =>
            SupportActionBar = toolbar == null ? null : new ToolbarActionBar(toolbar);

        /// <summary>
        /// Always finishes the activity and returns true, unlike AppCompat, which navigates to a
        /// declared parent activity and returns false when there is none.
        /// </summary>
        public virtual bool OnSupportNavigateUp()
        {
            Finish();
            return true;
        }
    }

    [Register("androidx/appcompat/app/AlertDialog", DoNotGenerateAcw = true)]
    public class AlertDialog : Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context) { }

        [Register("androidx/appcompat/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
            public Builder(Context context, int themeResId) : base(context, themeResId) { }

            protected override Android.App.AlertDialog NewDialog(Context context) => new AlertDialog(context);
            public new AlertDialog Create() => (AlertDialog)base.Create();
            public new AlertDialog Show() => (AlertDialog)base.Show();
        }
    }

    [Register("androidx/appcompat/app/ActionBarDrawerToggle", DoNotGenerateAcw = true)]
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        public void SyncState() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        /// <summary>
        /// Always false: nothing here toggles a drawer, unlike the library, which opens or closes
        /// it for the home item while the indicator is enabled.
        /// </summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    [Register("androidx/appcompat/widget/Toolbar", DoNotGenerateAcw = true)]
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Title { get; set; }
        public virtual string Subtitle { get; set; }
        public IMenu Menu { get; } = new Android.Views.Menu();

        /// <summary>
        /// Neither event is ever raised by this stub, unlike the library's toolbar, which raises
        /// them on navigation and menu item clicks.
        /// </summary>
        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);
        public void CollapseActionView() { }
        public void SetNavigationIcon(int resId) { }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View view) { View = view; }

            public View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    [Register("androidx/appcompat/widget/SearchView", DoNotGenerateAcw = true)]
    public class SearchView : Android.Widget.LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        string query = string.Empty;

        public string QueryHint { get; set; }
        public bool Iconified { get; set; } = true;
        public string Query => query;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        /// <summary>As Android's: sets the query text, and submits it when asked.</summary>
        public void SetQuery(string text, bool submit)
        {
            query = text ?? string.Empty;
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, query));
            // Submits even an empty query, unlike Android's, which submits only text that is not
            // empty after trimming.
            if (submit)
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }

            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }

            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    [Register("androidx/appcompat/widget/PopupMenu", DoNotGenerateAcw = true)]
    public class PopupMenu : Android.Widget.PopupMenu
    {
        public PopupMenu(Context context, View anchor) : base(context, anchor) { }
    }

    [Register("androidx/appcompat/widget/AppCompatTextView", DoNotGenerateAcw = true)]
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("androidx/appcompat/widget/AppCompatEditText", DoNotGenerateAcw = true)]
    public class AppCompatEditText : Android.Widget.EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
    [Register("androidx/appcompat/content/res/AppCompatResources", DoNotGenerateAcw = true)]
    public sealed class AppCompatResources : Java.Lang.Object
    {
        AppCompatResources() { }

        /// <summary>
        /// Never loads the resource: the drawable only keeps its id and draws nothing, unlike the
        /// library, which returns the resource's own drawable.
        /// </summary>
        public static Drawable GetDrawable(Context context, int resId) => new ResourceDrawable(resId);
    }

    internal sealed class ResourceDrawable : Drawable
    {
        internal ResourceDrawable(int resId) { ResourceId = resId; }

        internal int ResourceId { get; }
        public override int Opacity => -3;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }
}

namespace Google.Android.Material.AppBar
{
    [Register("com/google/android/material/appbar/MaterialToolbar", DoNotGenerateAcw = true)]
    public class MaterialToolbar : AndroidX.AppCompat.Widget.Toolbar
    {
        public MaterialToolbar(Context context) : base(context) { }
        public MaterialToolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected MaterialToolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
