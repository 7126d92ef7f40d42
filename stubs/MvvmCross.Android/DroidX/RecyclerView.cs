// Stand-in for MvvmCross.DroidX.RecyclerView (MvxRecyclerView, MvxRecyclerAdapter, MvxRecyclerViewHolder,
// item template selectors, MvxGuardedGridLayoutManager): a recycler view bound to a list: one view a
// item, inflated from the item template with bindings to the item, tapping it runs ItemClick with the
// item; the list's collection changes redo the items.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }
        int GetItemViewType(object forItemObject);
        int GetItemLayoutId(int fromViewType);
    }

    public class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public MvxDefaultTemplateSelector() { }
        public MvxDefaultTemplateSelector(int itemTemplateId) { ItemTemplateId = itemTemplateId; }

        public int ItemTemplateId { get; set; }
        public int GetItemViewType(object forItemObject) => 0;
        public int GetItemLayoutId(int fromViewType) => ItemTemplateId;
    }
}

namespace MvvmCross.DroidX.RecyclerView.AttributeHelpers
{
    public static class MvxRecyclerViewAttributeExtensions
    {
        /// <summary>The selector the view's "MvxTemplateSelector" attribute names, else the default one.</summary>
        public static IMvxTemplateSelector BuildItemTemplateSelector(this Context context, IAttributeSet attrs, int itemTemplateId)
        {
            for (int i = 0; attrs != null && i < attrs.AttributeCount; i++)
                if (attrs.GetAttributeName(i) == "MvxTemplateSelector")
                {
                    var type = Type.GetType(attrs.GetAttributeValue(i), true);
                    var selector = (IMvxTemplateSelector)Activator.CreateInstance(type);
                    selector.ItemTemplateId = itemTemplateId;
                    return selector;
                }
            return new MvxDefaultTemplateSelector(itemTemplateId);
        }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int ItemTemplateId { get; set; }
        IMvxTemplateSelector ItemTemplateSelector { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
        object GetItem(int viewPosition);
        int ItemCount { get; }
    }

    public interface IMvxRecyclerViewHolder : IMvxBindingContextOwner
    {
        object DataContext { get; set; }
        ICommand Click { get; set; }
        ICommand LongClick { get; set; }
    }

    public class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxRecyclerViewHolder
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (s, e) => Execute(Click);
            itemView.LongClick += (s, e) => { e.Handled = LongClick != null; Execute(LongClick); };
        }

        protected MvxRecyclerViewHolder(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }
        public ICommand Click { get; set; }
        public ICommand LongClick { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        void Execute(ICommand command)
        {
            if (command != null && command.CanExecute(DataContext))
                command.Execute(DataContext);
        }
    }

    public class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable itemsSource;

        public MvxRecyclerAdapter() : this(null) { }
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) { BindingContext = bindingContext ?? MvxAndroidBindingContextHelpers.Current(); }
        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected IMvxAndroidBindingContext BindingContext { get; set; }
        public IMvxTemplateSelector ItemTemplateSelector { get; set; } = new MvxDefaultTemplateSelector();
        public ICommand ItemClick { get; set; }
        public ICommand ItemLongClick { get; set; }

        /// <summary>A new template redisplays the rows (on a phone they are made at layout, after the view has set its template).</summary>
        public int ItemTemplateId
        {
            get => ItemTemplateSelector.ItemTemplateId;
            set
            {
                ItemTemplateSelector.ItemTemplateId = value;
                if (itemsSource != null)
                    NotifyDataSetChanged();
            }
        }

        public virtual IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                    return;
                if (itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
                itemsSource = value;
                // The handler is a strong event subscription, so the collection keeps this adapter
                // alive until ItemsSource changes, whereas MvvmCross subscribes weakly.
                if (itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount
        {
            get
            {
                if (itemsSource is ICollection collection)
                    return collection.Count;
                var count = 0;
                if (itemsSource != null)
                    foreach (var _ in itemsSource)
                        count++;
                return count;
            }
        }

        public virtual object GetItem(int viewPosition)
        {
            if (itemsSource is IList list)
                return viewPosition >= 0 && viewPosition < list.Count ? list[viewPosition] : null;
            var index = 0;
            if (itemsSource != null)
                foreach (var item in itemsSource)
                    if (index++ == viewPosition)
                        return item;
            return null;
        }

        public override int GetItemViewType(int position) => ItemTemplateSelector.GetItemViewType(GetItem(position));

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, ItemTemplateSelector.GetItemLayoutId(viewType), itemBindingContext), itemBindingContext)
            {
                Click = ItemClick,
                LongClick = ItemLongClick,
            };
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext) =>
            bindingContext.BindingInflate(viewType, parent, false);

        /// <summary>The row shows its item; a tap on it runs the adapter's ItemClick (also for holders that an adapter made itself).</summary>
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            if (holder is IMvxRecyclerViewHolder viewHolder)
            {
                viewHolder.DataContext = GetItem(position);
                viewHolder.Click ??= new Current(() => ItemClick);
                viewHolder.LongClick ??= new Current(() => ItemLongClick);
            }
        }

        /// <summary>Runs the adapter's command as it is when the row is tapped.</summary>
        sealed class Current : ICommand
        {
            readonly Func<ICommand> command;

            internal Current(Func<ICommand> command) { this.command = command; }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => command()?.CanExecute(parameter) == true;

            public void Execute(object parameter) => command().Execute(parameter);
        }

        /// <summary>
        /// Every change redraws all rows here, whereas MvvmCross's adapter reports adds, removes,
        /// moves and replacements as item range changes.
        /// </summary>
        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();
    }

    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter()) { }
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter()) { }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            if (adapter == null)
                return;
            // Always sets a plain LinearLayoutManager, replacing any manager named in the layout,
            // whereas MvvmCross's view sets its guarded linear manager only when none is set yet.
            SetLayoutManager(new LinearLayoutManager(context));
            var itemTemplateId = MvvmCross.Platforms.Android.Binding.Views.MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            adapter.ItemTemplateSelector = MvvmCross.DroidX.RecyclerView.AttributeHelpers.MvxRecyclerViewAttributeExtensions.BuildItemTemplateSelector(context, attrs, itemTemplateId);
            Adapter = adapter;
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set => SetAdapter((AndroidX.RecyclerView.Widget.RecyclerView.Adapter)value);
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set { if (Adapter != null) Adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? 0;
            set { if (Adapter != null) Adapter.ItemTemplateId = value; }
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector;
            set { if (Adapter != null) Adapter.ItemTemplateSelector = value; }
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set { if (Adapter != null) Adapter.ItemClick = value; }
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick;
            set { if (Adapter != null) Adapter.ItemLongClick = value; }
        }
    }

    /// <summary>
    /// Adds nothing to GridLayoutManager, unlike MvvmCross's guarded manager, which catches the
    /// IndexOutOfBoundsException that laying out children can throw when the list changes during
    /// layout.
    /// </summary>
    public class MvxGuardedGridLayoutManager : GridLayoutManager
    {
        public MvxGuardedGridLayoutManager(Context context, int spanCount) : base(context, spanCount) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    [Register("androidx/recyclerview/widget/GridLayoutManager", DoNotGenerateAcw = true)]
    public class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// The span count is only kept in this C# property and is not passed to the base
        /// constructor, unlike AndroidX's GridLayoutManager, whose constructor takes it and lays
        /// out that many spans.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }

        public int SpanCount { get; set; }
    }
}
