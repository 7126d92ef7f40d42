// Stand-in for AndroidX.RecyclerView.Widget (RecyclerView with its Adapter, ViewHolder, LayoutManager,
// item decorations and scroll listeners; LinearLayoutManager, DividerItemDecoration): the adapter is
// asked for its item count and binds a view holder for each item when the data changes, at the next
// layout pass (a later message of the main thread); no scrolling or drawing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    [Register("androidx/recyclerview/widget/RecyclerView", DoNotGenerateAcw = true)]
    public class RecyclerView : ViewGroup
    {
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        Adapter adapter;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public const int NoPosition = -1;

        public bool HasFixedSize { get; set; }
        public bool NestedScrollingEnabled { get; set; } = true;
        public int ItemDecorationCount => decorations.Count;

        public virtual Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            this.adapter?.Detach(this);
            this.adapter = adapter;
            adapter?.Attach(this);
            RequestRebind();
        }

        /// <summary>As SetAdapter; here no views are recycled that could be kept.</summary>
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

        public int ItemViewCacheSize { get; private set; } = 2;
        public void SetItemViewCacheSize(int size) => ItemViewCacheSize = size;

        public LayoutManager GetLayoutManager() => layoutManager;
        LayoutManager layoutManager;
        public virtual void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
        /// <summary>
        /// An index past the end, or below zero, appends here; the real RecyclerView appends only
        /// when the index is negative and throws for one past the end.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor, int index) => decorations.Insert(index < 0 || index > decorations.Count ? decorations.Count : index, decor);
        /// <summary>The item views stand in adapter order (nothing scrolls here), so a child's index is its position.</summary>
        public int GetChildAdapterPosition(View child) { for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) == child) return i; return NoPosition; }
        public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);
        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
        public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);
        /// <summary>
        /// Both are empty in this stub; the real RecyclerView passes the request to its layout
        /// manager and scrolls the list.
        /// </summary>
        public virtual void ScrollToPosition(int position) { }
        public virtual void SmoothScrollToPosition(int position) { }

        readonly object rebinding = new object();
        bool rebindPending;

        /// <summary>As Android lays a changed list out at its next layout pass: the rows are made in a later message of the main thread, once for all changes made before it.</summary>
        internal void RequestRebind()
        {
            lock (rebinding)
            {
                if (rebindPending)
                    return;
                rebindPending = true;
            }
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                lock (rebinding)
                    rebindPending = false;
                Rebind();
            });
        }

        /// <summary>
        /// The item views: one bound view holder per item of the adapter, made anew by one change at a time (the data may
        /// change on any thread here) and put in place of the old ones at once, so the list never shows some of its rows.
        /// </summary>
        void Rebind()
        {
            lock (rebinding)
            {
                var rows = new List<View>();
                for (int position = 0; adapter != null && position < adapter.ItemCount; position++)
                {
                    // A new holder is made for every row on every rebind, so holders are never
                    // reused and OnViewRecycled is never called, unlike the real RecyclerView,
                    // which recycles them.
                    var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                    // ItemViewType is left at 0 in this stub, while the real RecyclerView stores
                    // the type that GetItemViewType returned.
                    holder.Position = position;
                    adapter.OnBindViewHolder(holder, position);
                    rows.Add(holder.ItemView);
                }
                ReplaceViews(rows);
            }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$Adapter", DoNotGenerateAcw = true)]
        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<RecyclerView> attached = new List<RecyclerView>();
            readonly List<AdapterDataObserver> observers = new List<AdapterDataObserver>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public bool HasStableIds { get; set; }
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => observers.Add(observer);
            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

            public void NotifyDataSetChanged() => Changed(o => o.OnChanged());
            public void NotifyItemChanged(int position) => Changed(o => o.OnItemRangeChanged(position, 1));
            public void NotifyItemInserted(int position) => Changed(o => o.OnItemRangeInserted(position, 1));
            public void NotifyItemRemoved(int position) => Changed(o => o.OnItemRangeRemoved(position, 1));
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed(o => o.OnItemRangeRemoved(positionStart, itemCount));
            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));

            /// <summary>
            /// Every notification here, ranged or not, rebuilds all rows at the next pass; the real
            /// RecyclerView updates only the affected items.
            /// </summary>
            void Changed(Action<AdapterDataObserver> notify)
            {
                foreach (var observer in observers.ToArray())
                    notify(observer);
                foreach (var view in attached.ToArray())
                    view.RequestRebind();
            }

            internal void Attach(RecyclerView view)
            {
                attached.Add(view);
                OnAttachedToRecyclerView(view);
            }

            internal void Detach(RecyclerView view)
            {
                attached.Remove(view);
                OnDetachedFromRecyclerView(view);
            }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$AdapterDataObserver", DoNotGenerateAcw = true)]
        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$ViewHolder", DoNotGenerateAcw = true)]
        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; }
            public int Position { get; internal set; } = -1;
            public int AdapterPosition => Position;
            public int BindingAdapterPosition => Position;
            public int LayoutPosition => Position;
            public int ItemViewType { get; internal set; }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$LayoutManager", DoNotGenerateAcw = true)]
        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager() { }
            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) { }
            public virtual void ScrollToPosition(int position) { }

            /// <summary>Scrolls as the scroller asks: with no layout here, it ends at once at its target.</summary>
            public void StartSmoothScroll(SmoothScroller smoothScroller) => ScrollToPosition(smoothScroller.TargetPosition);
        }

        [Register("androidx/recyclerview/widget/RecyclerView$SmoothScroller", DoNotGenerateAcw = true)]
        public abstract class SmoothScroller : Java.Lang.Object
        {
            protected SmoothScroller() { }
            protected SmoothScroller(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public int TargetPosition { get; set; } = NoPosition;
        }

        [Register("androidx/recyclerview/widget/RecyclerView$State", DoNotGenerateAcw = true)]
        public class State : Java.Lang.Object
        {
        }

        [Register("androidx/recyclerview/widget/RecyclerView$ItemDecoration", DoNotGenerateAcw = true)]
        public abstract class ItemDecoration : Java.Lang.Object
        {
            protected ItemDecoration() { }
            protected ItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public virtual void OnDraw(Android.Graphics.Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Android.Graphics.Canvas c, RecyclerView parent, State state) { }
            public virtual void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, State state) { }
        }

        [Register("androidx/recyclerview/widget/RecyclerView$OnScrollListener", DoNotGenerateAcw = true)]
        public abstract class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener() { }
            protected OnScrollListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    [Register("androidx/recyclerview/widget/LinearLayoutManager", DoNotGenerateAcw = true)]
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        /// <summary>
        /// The attributes are ignored in this stub, so the manager is always vertical and not
        /// reversed; the real LinearLayoutManager reads its orientation, reverseLayout and
        /// stackFromEnd from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
        public bool StackFromEnd { get; set; }
        /// <summary>
        /// These always give NoPosition in this stub, while the real LinearLayoutManager gives the
        /// adapter positions of the first and last visible items.
        /// </summary>
        public virtual int FindFirstVisibleItemPosition() => RecyclerView.NoPosition;
        public virtual int FindLastVisibleItemPosition() => RecyclerView.NoPosition;
    }

    [Register("androidx/recyclerview/widget/DividerItemDecoration", DoNotGenerateAcw = true)]
    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// In this stub the Drawable starts null, and the real constructor's check that throws on
        /// an orientation other than Horizontal or Vertical is not made; the real class takes the
        /// theme's list divider as its drawable.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation) { Orientation = orientation; }

        public int Orientation { get; }
        public Android.Graphics.Drawables.Drawable Drawable { get; set; }
        public void SetDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
    }

    [Register("androidx/recyclerview/widget/LinearSmoothScroller", DoNotGenerateAcw = true)]
    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public const int SnapToStart = -1;
        public const int SnapToEnd = 1;
        public const int SnapToAny = 0;

        public LinearSmoothScroller(Context context) { }

        /// <summary>How far the view must move to show it; views have no place on a screen here.</summary>
        public virtual int CalculateDyToMakeVisible(View view, int snapPreference) => 0;
    }
}
