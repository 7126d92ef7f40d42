// Stand-in for MvvmCross.Platforms.Android.Binding.Views (MvxAdapter, MvxAppCompatSpinner,
// MvxAttributeHelpers) and .Views.AppCompat's MvxActionBarDrawerToggle: a spinner over a bound list
// (one view a item from its template, bound to the item), whose selection is two-way bindable.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public static class MvxAttributeHelpers
    {
        /// <summary>The layout id of the view's "MvxItemTemplate" attribute ("@layout/name"), 0 without one.</summary>
        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs) => ReadLayout(context, attrs, "MvxItemTemplate");

        public static int ReadDropDownListItemTemplateId(Context context, IAttributeSet attrs) => ReadLayout(context, attrs, "MvxDropDownItemTemplate");

        static int ReadLayout(Context context, IAttributeSet attrs, string name)
        {
            for (int i = 0; attrs != null && i < attrs.AttributeCount; i++)
                if (attrs.GetAttributeName(i) == name)
                    return context.Resources.GetIdentifier(attrs.GetAttributeValue(i), "layout", context.PackageName);
            return 0;
        }
    }

    public class MvxAdapter : BaseAdapter
    {
        readonly Context context;
        IEnumerable itemsSource;

        public MvxAdapter(Context context) : this(context, MvxAndroidBindingContextHelpers.Current()) { }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            this.context = context;
            BindingContext = bindingContext;
        }

        protected IMvxAndroidBindingContext BindingContext { get; }
        public int ItemTemplateId { get; set; }
        public int DropDownItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                    return;
                if (itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();

        public override int Count
        {
            get
            {
                var count = 0;
                if (itemsSource != null)
                    foreach (var _ in itemsSource)
                        count++;
                return count;
            }
        }

        public object GetRawItem(int position)
        {
            var index = 0;
            if (itemsSource != null)
                foreach (var item in itemsSource)
                    if (index++ == position)
                        return item;
            return null;
        }

        public int GetPosition(object value)
        {
            var index = 0;
            if (itemsSource != null)
                foreach (var item in itemsSource)
                {
                    if (Equals(item, value))
                        return index;
                    index++;
                }
            return -1;
        }

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.String(GetRawItem(position)?.ToString());
        public override long GetItemId(int position) => position;

        /// <summary>
        /// convertView is ignored, so every row is inflated and bound afresh, whereas MvvmCross's
        /// adapter reuses a recycled view made from the same template and only rebinds it.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => ItemView(position, ItemTemplateId);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => ItemView(position, DropDownItemTemplateId == 0 ? ItemTemplateId : DropDownItemTemplateId);

        /// <summary>The item's view: its template bound to the item, or a text view showing it.</summary>
        View ItemView(int position, int templateId)
        {
            var item = GetRawItem(position);
            if (templateId == 0)
                return new TextView(context) { Text = item?.ToString() };
            var itemContext = new MvxAndroidBindingContext(context, BindingContext?.LayoutInflaterHolder, item);
            return itemContext.BindingInflate(templateId, null, false);
        }
    }

    public class MvxAppCompatSpinner : Spinner
    {
        public MvxAppCompatSpinner(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context)) { }

        public MvxAppCompatSpinner(Context context, IAttributeSet attrs, MvxAdapter adapter) : base(context, attrs)
        {
            adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            adapter.DropDownItemTemplateId = MvxAttributeHelpers.ReadDropDownListItemTemplateId(context, attrs);
            Adapter = adapter;
            ItemSelected += (s, e) =>
            {
                var item = adapter.GetRawItem(e.Position);
                if (Equals(item, selectedItem))
                    return;
                selectedItem = item;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
                if (HandleSelected != null && HandleSelected.CanExecute(item))
                    HandleSelected.Execute(item);
            };
        }

        protected MvxAppCompatSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        object selectedItem;

        public new MvxAdapter Adapter
        {
            get => base.Adapter as MvxAdapter;
            set => base.Adapter = value;
        }

        public int DropDownItemTemplateId
        {
            get => Adapter.DropDownItemTemplateId;
            set => Adapter.DropDownItemTemplateId = value;
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set
            {
                Adapter.ItemsSource = value;
                var position = Adapter.GetPosition(selectedItem);
                if (position >= 0)
                    SetSelection(position);
                else // the row selected stays (the first one when none was), reported on the next layout
                    SetSelectionOnLayout(Adapter.Count == 0 ? InvalidPosition : Math.Max(0, Math.Min(SelectedItemPosition, Adapter.Count - 1)));
            }
        }

        public int ItemTemplateId
        {
            get => Adapter.ItemTemplateId;
            set => Adapter.ItemTemplateId = value;
        }

        public ICommand HandleSelected { get; set; }

        /// <summary>Two-way bindable: setting it selects the item's position.</summary>
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                var position = Adapter?.GetPosition(value) ?? -1;
                selectedItem = value;
                if (position >= 0)
                    SetSelection(position);
            }
        }

        public event EventHandler SelectedItemChanged;
    }
}

namespace MvvmCross.Platforms.Android.Views.AppCompat
{
    public class MvxActionBarDrawerToggle : AndroidX.AppCompat.App.ActionBarDrawerToggle
    {
        public MvxActionBarDrawerToggle(global::Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes) { }

        public event EventHandler<ActionBarDrawerEventArgs> DrawerOpened;
        public event EventHandler<ActionBarDrawerEventArgs> DrawerClosed;
        public event EventHandler<ActionBarDrawerStateChangeEventArgs> DrawerStateChanged;

        public override void OnDrawerStateChanged(int newState)
        {
            base.OnDrawerStateChanged(newState);
            DrawerStateChanged?.Invoke(this, new ActionBarDrawerStateChangeEventArgs(newState));
        }

        public override void OnDrawerOpened(View drawerView)
        {
            base.OnDrawerOpened(drawerView);
            DrawerOpened?.Invoke(this, new ActionBarDrawerEventArgs(drawerView));
        }

        public override void OnDrawerClosed(View drawerView)
        {
            base.OnDrawerClosed(drawerView);
            DrawerClosed?.Invoke(this, new ActionBarDrawerEventArgs(drawerView));
        }
    }

    public class ActionBarDrawerStateChangeEventArgs : EventArgs
    {
        public ActionBarDrawerStateChangeEventArgs(int newState) { NewState = newState; }

        public int NewState { get; }
    }

    public class ActionBarDrawerEventArgs : EventArgs
    {
        public ActionBarDrawerEventArgs(View drawerView) { DrawerView = drawerView; }

        public View DrawerView { get; }
    }
}
