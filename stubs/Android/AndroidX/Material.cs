// Stand-in for Google.Android.Material's views (TabLayout with TabLayoutMediator, TextInputLayout and
// TextInputEditText, FloatingActionButton, Snackbar, NavigationView, MaterialAlertDialogBuilder):
// tabs are kept and selected, a pager's pages get their tabs; a snackbar shown lies at the end of its
// anchor's root view (its text in "snackbar_text" and its action in "snackbar_action", as Material's
// layout has them) until its duration ends, it is dismissed or another is shown;
// nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Google.Android.Material.Tabs
{
    [Register("com/google/android/material/tabs/TabLayout", DoNotGenerateAcw = true)]
    public class TabLayout : global::Android.Widget.FrameLayout
    {
        readonly List<Tab> tabs = new List<Tab>();

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public int TabCount => tabs.Count;
        public int SelectedTabPosition { get; private set; } = -1;
        public int TabMode { get; set; }

        public Tab NewTab() => new Tab(this);
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        /// <summary>The tab shows as a view with its text; tapping it selects the tab.</summary>
        public void AddTab(Tab tab)
        {
            tab.Position = tabs.Count;
            tabs.Add(tab);
            tab.View = new global::Android.Widget.TextView(Context) { Text = tab.Text };
            tab.View.Click += (s, e) => SelectTab(tab);
            AddView(tab.View);
            if (SelectedTabPosition == -1)
                SelectTab(tab);
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
            RemoveAllViews();
            SelectedTabPosition = -1;
        }

        public void SelectTab(Tab tab)
        {
            // Selecting the tab that is already selected does nothing in this stub, while
            // Material's TabLayout reports it to listeners as a reselection.
            if (tab.Position == SelectedTabPosition)
                return;
            SelectedTabPosition = tab.Position;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        /// <summary>One tab a page of the pager, titled by its adapter; selecting follows the pager.</summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            RemoveAllTabs();
            if (viewPager?.Adapter == null)
                return;
            for (int i = 0; i < viewPager.Adapter.Count; i++)
                AddTab(NewTab().SetText(viewPager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            viewPager.PageSelected += (s, e) => SelectTab(GetTabAt(e.Position));
        }

        [Register("com/google/android/material/tabs/TabLayout$Tab", DoNotGenerateAcw = true)]
        public class Tab : Java.Lang.Object
        {
            internal Tab(TabLayout parent) { Parent = parent; }

            public TabLayout Parent { get; }
            public int Position { get; internal set; } = -1;
            public string Text { get; private set; }
            public bool IsSelected => Parent.SelectedTabPosition == Position;

            internal global::Android.Widget.TextView View { get; set; }

            public Tab SetText(string text)
            {
                Text = text;
                if (View != null)
                    View.Text = text;
                return this;
            }
            public Tab SetText(int resId) => SetText(global::Android.Content.Res.Resources.System.GetString(resId));
            public void Select() => Parent.SelectTab(this);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }

            public Tab Tab { get; }
        }
    }

    [Register("com/google/android/material/tabs/TabLayoutMediator", DoNotGenerateAcw = true)]
    public sealed class TabLayoutMediator : Java.Lang.Object
    {
        readonly TabLayout tabLayout;
        readonly AndroidX.ViewPager2.Widget.ViewPager2 viewPager;
        readonly ITabConfigurationStrategy strategy;

        public TabLayoutMediator(TabLayout tabLayout, AndroidX.ViewPager2.Widget.ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy)
            : this(tabLayout, viewPager, true, true, tabConfigurationStrategy) { }

        /// <summary>
        /// In this stub, attachLazily and autoRefresh are ignored, so tabs are never rebuilt when
        /// the adapter's data changes; the real mediator rebuilds them when autoRefresh is true.
        /// </summary>
        public TabLayoutMediator(TabLayout tabLayout, AndroidX.ViewPager2.Widget.ViewPager2 viewPager, bool attachLazily, bool autoRefresh, ITabConfigurationStrategy tabConfigurationStrategy)
        {
            this.tabLayout = tabLayout;
            this.viewPager = viewPager;
            strategy = tabConfigurationStrategy;
        }

        public bool IsAttached { get; private set; }

        /// <summary>One tab a page of the pager's adapter, each configured by the strategy.</summary>
        public void Attach()
        {
            if (IsAttached)
                throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
            if (viewPager.Adapter == null)
                throw new Java.Lang.IllegalStateException("TabLayoutMediator attached before ViewPager2 has an adapter");
            IsAttached = true;
            tabLayout.RemoveAllTabs();
            for (int i = 0; i < viewPager.Adapter.ItemCount; i++)
            {
                var tab = tabLayout.NewTab();
                strategy.OnConfigureTab(tab, i);
                tabLayout.AddTab(tab);
            }
            // Only a tab tap moves the pager here, since no page-change callback is registered;
            // the real mediator also selects the tab when the pager's page changes.
            tabLayout.TabSelected += (s, e) => viewPager.SetCurrentItem(e.Tab.Position, true);
        }

        /// <summary>
        /// Detach only clears the flag in this stub, so the TabSelected handler added by Attach
        /// stays and the tabs remain; the real mediator removes its listeners and the tabs.
        /// </summary>
        public void Detach() => IsAttached = false;

        [Register("com/google/android/material/tabs/TabLayoutMediator$TabConfigurationStrategy", DoNotGenerateAcw = true)]
        public interface ITabConfigurationStrategy : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnConfigureTab(TabLayout.Tab p0, int p1);
        }
    }
}

namespace Google.Android.Material.TextField
{
    [Register("com/google/android/material/textfield/TextInputLayout", DoNotGenerateAcw = true)]
    public class TextInputLayout : global::Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Hint { get; set; }
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public global::Android.Widget.EditText EditText => GetChildAt(0) as global::Android.Widget.EditText;
    }

    [Register("com/google/android/material/textfield/TextInputEditText", DoNotGenerateAcw = true)]
    public class TextInputEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    [Register("com/google/android/material/floatingactionbutton/FloatingActionButton", DoNotGenerateAcw = true)]
    public class FloatingActionButton : global::Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }
}

namespace Google.Android.Material.Snackbar
{
    [Register("com/google/android/material/snackbar/Snackbar", DoNotGenerateAcw = true)]
    public sealed class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        readonly View anchor;
        readonly global::Android.Widget.TextView text;

        Snackbar(View anchor, string text, int duration)
        {
            this.anchor = anchor;
            View = new SnackbarLayout(anchor.Context);
            this.text = new global::Android.Widget.TextView(anchor.Context) { Text = text, Id = global::Android.Content.Res.ResourceTable.FindId(null, "Id", "snackbar_text") };
            ((SnackbarLayout)View).AddView(this.text);
            Duration = duration;
        }

        public View View { get; }
        public string Text { get => text.Text; private set => text.Text = value; }
        public int Duration { get; set; }
        public bool IsShown { get; private set; }

        /// <summary>
        /// Material's Make looks up the view tree for a CoordinatorLayout or the content frame and
        /// throws when it finds neither; this stub keeps the anchor and adds the bar to its root
        /// view at Show, silently skipping that step when the root is no ViewGroup.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, global::Android.Content.Res.Resources.System.GetString(resId), duration);

        public Snackbar SetText(string message) { Text = message; return this; }
        /// <summary>Its action shows as a button ("snackbar_action", as Material's layout has it) whose tap runs it.</summary>
        public Snackbar SetAction(string text, Action<View> clickHandler)
        {
            if (ActionText == null)
            {
                var button = new global::Android.Widget.Button(View.Context) { Id = global::Android.Content.Res.ResourceTable.FindId(null, "Id", "snackbar_action") };
                button.Click += (s, e) => PerformAction();
                ((SnackbarLayout)View).AddView(button);
            }
            ActionText = text;
            ((global::Android.Widget.Button)((SnackbarLayout)View).GetChildAt(1)).Text = text;
            this.clickHandler = clickHandler;
            return this;
        }
        /// <summary>
        /// The color is ignored in this stub, while Material's Snackbar sets it on the action's
        /// text.
        /// </summary>
        public Snackbar SetActionTextColor(global::Android.Graphics.Color color) => this;
        public string ActionText { get; private set; }
        Action<View> clickHandler;

        static Snackbar shown;
        object turn;

        /// <summary>One bar shows at a time (a new one replaces it); it goes after its duration (short 2 s, long 3.5 s, else the ms given) unless indefinite.</summary>
        public void Show()
        {
            if (shown != this)
                shown?.Dismiss();
            if (!IsShown && anchor.RootView is ViewGroup root)
                root.AddView(View);
            IsShown = true;
            shown = this;
            var mine = turn = new object();
            // Material's own timeouts are shorter, about 1.5 s for short and 2.75 s for long, and
            // are run by a shared manager rather than a posted message.
            if (Duration != LengthIndefinite)
                new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).PostDelayed(() => { if (turn == mine) Dismiss(); }, Duration == LengthShort ? 2000 : Duration == LengthLong ? 3500 : Duration);
        }

        public void Dismiss()
        {
            View.Parent?.RemoveView(View);
            IsShown = false;
            turn = null;
            if (shown == this)
                shown = null;
        }

        /// <summary>As a tap on the action: its handler runs and the bar closes.</summary>
        public void PerformAction()
        {
            clickHandler?.Invoke(View);
            Dismiss();
        }

        [Register("com/google/android/material/snackbar/Snackbar$SnackbarLayout", DoNotGenerateAcw = true)]
        public class SnackbarLayout : global::Android.Widget.LinearLayout
        {
            public SnackbarLayout(Context context) : base(context) { }
            public SnackbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        }
    }
}

namespace Google.Android.Material.Navigation
{
    [Register("com/google/android/material/navigation/NavigationView", DoNotGenerateAcw = true)]
    public class NavigationView : global::Android.Widget.FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu { get; } = new global::Android.Views.Menu();

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);
        /// <summary>
        /// In this stub the index counts the NavigationView's own children; Material's
        /// NavigationView counts only the header views in its header container.
        /// </summary>
        public View GetHeaderView(int index) => GetChildAt(index);
        /// <summary>
        /// This stub has an empty body, while Material's NavigationView marks the menu item with
        /// that id as checked.
        /// </summary>
        public void SetCheckedItem(int id) { }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }

            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}

namespace Google.Android.Material.Dialog
{
    [Register("com/google/android/material/dialog/MaterialAlertDialogBuilder", DoNotGenerateAcw = true)]
    public class MaterialAlertDialogBuilder : AndroidX.AppCompat.App.AlertDialog.Builder
    {
        public MaterialAlertDialogBuilder(Context context) : base(context) { }
        public MaterialAlertDialogBuilder(Context context, int overrideThemeResId) : base(context, overrideThemeResId) { }
    }
}
