// Stand-in for AndroidX's layouts (DrawerLayout, CoordinatorLayout with its behaviours, ViewPager and
// ViewPager2 with their adapters, NestedScrollView): drawers open and close, pagers keep their
// current page and tell their listeners; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    [Register("androidx/drawerlayout/widget/DrawerLayout", DoNotGenerateAcw = true)]
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        readonly HashSet<int> open = new HashSet<int>();
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        public int DrawerLockMode { get; private set; }

        /// <summary>
        /// The mode is only stored. AndroidX also opens the drawers for LockModeLockedOpen and
        /// closes them for LockModeLockedClosed.
        /// </summary>
        public void SetDrawerLockMode(int lockMode) => DrawerLockMode = lockMode;
        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);
        public void RemoveDrawerListener(IDrawerListener listener) => listeners.Remove(listener);
        /// <summary>
        /// Gravity is matched by its exact value, so GravityCompat.Start and Gravity.Left count as
        /// different drawers. AndroidX resolves a relative gravity by layout direction.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => open.Contains(gravity);

        public void OpenDrawer(int gravity)
        {
            // A closed lock blocks this call here. In AndroidX the lock only keeps the user from
            // opening the drawer, and the app may still open it.
            if (DrawerLockMode == LockModeLockedClosed || !open.Add(gravity))
                return;
            // Listeners hear of the opening at once, with no slide or state-change calls. AndroidX
            // tells them after the drawer's animation.
            foreach (var listener in listeners.ToArray())
                listener.OnDrawerOpened(this);
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(this));
        }

        public void CloseDrawer(int gravity)
        {
            if (!open.Remove(gravity))
                return;
            foreach (var listener in listeners.ToArray())
                listener.OnDrawerClosed(this);
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(this));
        }

        public void CloseDrawers()
        {
            foreach (var gravity in new List<int>(open))
                CloseDrawer(gravity);
        }

        [Register("androidx/drawerlayout/widget/DrawerLayout$DrawerListener", DoNotGenerateAcw = true)]
        public interface IDrawerListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }

            public View DrawerView { get; }
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    [Register("androidx/coordinatorlayout/widget/CoordinatorLayout", DoNotGenerateAcw = true)]
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Bottom => Height;
        /// <summary>
        /// Both answers are fixed here. AndroidX compares the views' bounds and returns the child's
        /// actual dependencies.
        /// </summary>
        public bool DoViewsOverlap(View first, View second) => false;
        public IList<View> GetDependencies(View child) => new List<View>();

        [Register("androidx/coordinatorlayout/widget/CoordinatorLayout$Behavior", DoNotGenerateAcw = true)]
        public abstract class Behavior : Java.Lang.Object
        {
            protected Behavior() { }
            protected Behavior(Context context, IAttributeSet attrs) { }
            protected Behavior(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public virtual bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;
            public virtual bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;
            public virtual void OnDependentViewRemoved(CoordinatorLayout parent, Java.Lang.Object child, View dependency) { }
            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int axes, int type) => false;
            public virtual void OnNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dxConsumed, int dyConsumed, int dxUnconsumed, int dyUnconsumed, int type, int[] consumed) { }
        }

        [Register("androidx/coordinatorlayout/widget/CoordinatorLayout$LayoutParams", DoNotGenerateAcw = true)]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public Behavior Behavior { get; set; }
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    [Register("androidx/viewpager/widget/PagerAdapter", DoNotGenerateAcw = true)]
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event EventHandler Changed;

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    [Register("androidx/viewpager/widget/ViewPager", DoNotGenerateAcw = true)]
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        int current;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public PagerAdapter Adapter { get; set; }
        public int OffscreenPageLimit { get; set; } = 1;

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, false);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = Adapter?.Count ?? 0;
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == current || count == 0)
                return;
            current = item;
            // Only OnPageSelected is called, and smoothScroll is ignored. AndroidX also reports
            // scrolling and scroll-state changes.
            foreach (var listener in listeners.ToArray())
                listener.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        [Register("androidx/viewpager/widget/ViewPager$OnPageChangeListener", DoNotGenerateAcw = true)]
        public interface IOnPageChangeListener : IJavaObject, Java.Interop.IJavaPeerable
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }
    }
}

namespace AndroidX.ViewPager2.Widget
{
    [Register("androidx/viewpager2/widget/ViewPager2", DoNotGenerateAcw = true)]
    public sealed class ViewPager2 : ViewGroup
    {
        public const int OffscreenPageLimitDefault = -1;

        readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
        int current;

        public ViewPager2(Context context) : base(context) { }
        public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs) { }

        AndroidX.RecyclerView.Widget.RecyclerView.Adapter adapter;
        readonly Dictionary<int, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> pages = new Dictionary<int, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>();

        /// <summary>The pages' adapter; the current page is made and bound at once.</summary>
        public AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => adapter;
            set
            {
                (adapter as AndroidX.ViewPager2.Adapter.FragmentStateAdapter)?.RemoveFragments();
                adapter = value;
                pages.Clear();
                RemoveAllViews();
                current = 0;
                // The first page is made and bound during the setter. AndroidX's ViewPager2 makes
                // its pages in the next layout pass.
                ShowPage(0);
            }
        }

        public int OffscreenPageLimit { get; set; } = OffscreenPageLimitDefault;

        void ShowPage(int position)
        {
            if (adapter == null || position < 0 || position >= adapter.ItemCount || pages.ContainsKey(position))
                return;
            var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
            holder.Position = position;
            pages[position] = holder;
            AddView(holder.ItemView);
            adapter.OnBindViewHolder(holder, position);
        }
        public bool UserInputEnabled { get; set; } = true;

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = Adapter?.ItemCount ?? 0;
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == current || count == 0)
                return;
            current = item;
            ShowPage(item);
            // Only OnPageSelected is called here. AndroidX also reports scrolling and scroll-state
            // changes.
            foreach (var callback in callbacks.ToArray())
                callback.OnPageSelected(item);
        }

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);
        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Remove(callback);

        [Register("androidx/viewpager2/widget/ViewPager2$OnPageChangeCallback", DoNotGenerateAcw = true)]
        public abstract class OnPageChangeCallback : Java.Lang.Object
        {
            protected OnPageChangeCallback() { }
            protected OnPageChangeCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public virtual void OnPageScrollStateChanged(int state) { }
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            public virtual void OnPageSelected(int position) { }
        }
    }
}

namespace AndroidX.ViewPager2.Adapter
{
    [Register("androidx/viewpager2/adapter/FragmentStateAdapter", DoNotGenerateAcw = true)]
    public abstract class FragmentStateAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        readonly Func<AndroidX.Fragment.App.FragmentManager> fragmentManager;
        static int nextContainerId = 0x00FF0000;

        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentActivity fragmentActivity) { fragmentManager = () => fragmentActivity.SupportFragmentManager; }
        protected FragmentStateAdapter(AndroidX.Fragment.App.Fragment fragment) { fragmentManager = () => fragment.ChildFragmentManager; }
        /// <summary>
        /// The lifecycle is ignored here.
        /// </summary>
        protected FragmentStateAdapter(AndroidX.Fragment.App.FragmentManager fragmentManager, AndroidX.Lifecycle.Lifecycle lifecycle) { this.fragmentManager = () => fragmentManager; }

        public abstract AndroidX.Fragment.App.Fragment CreateFragment(int position);

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
            new FragmentViewHolder(new global::Android.Widget.FrameLayout(parent.Context) { Id = System.Threading.Interlocked.Increment(ref nextContainerId) });

        readonly List<AndroidX.Fragment.App.Fragment> added = new List<AndroidX.Fragment.App.Fragment>();

        /// <summary>The page's fragment, made by CreateFragment, goes into the page's container (found before the pager is shown).</summary>
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            // A new fragment is made for each bind, with no reuse by item id as in AndroidX. The
            // pager binds each position only once per adapter.
            var fragment = CreateFragment(position);
            added.Add(fragment);
            fragmentManager().Add(fragment, holder.ItemView.Id, "f" + position, (ViewGroup)holder.ItemView);
        }

        /// <summary>The pager lets its pages go (another adapter takes its place): their fragments are removed.</summary>
        internal void RemoveFragments()
        {
            var transaction = fragmentManager().BeginTransaction();
            foreach (var fragment in added.Where(f => f.IsAdded))
                transaction.Remove(fragment);
            transaction.CommitNow();
            added.Clear();
        }

        sealed class FragmentViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
        {
            internal FragmentViewHolder(View itemView) : base(itemView) { }
        }
    }
}

namespace AndroidX.Lifecycle
{
    [Register("androidx/lifecycle/Lifecycle", DoNotGenerateAcw = true)]
    public abstract class Lifecycle : Java.Lang.Object
    {
    }
}

namespace AndroidX.Core.Widget
{
    [Register("androidx/core/widget/NestedScrollView", DoNotGenerateAcw = true)]
    public class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ScrollY { get; private set; }
        public bool FillViewport { get; set; }
        /// <summary>
        /// Only y is kept, with no clamping to the content. AndroidX clamps both coordinates to the
        /// scrollable range.
        /// </summary>
        public void ScrollTo(int x, int y) => ScrollY = y;
        public void SmoothScrollTo(int x, int y) => ScrollY = y;
    }
}
