// Stand-in for Mono.Android's Android.Widget views and layouts (ImageView, ImageButton, the compound
// buttons, RadioGroup, the layouts, AdapterView and Spinner, ProgressBar, SeekBar, RatingBar,
// ViewFlipper, DatePicker, PopupMenu, Toast): state kept, events raised as Android raises them;
// nothing drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    [Register("android/widget/ImageView", DoNotGenerateAcw = true)]
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ImageResource { get; private set; }
        public Drawable Drawable { get; private set; }

        public virtual void SetImageResource(int resId) { ImageResource = resId; Drawable = null; }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; }
        public Android.Graphics.Color? ColorFilter { get; private set; }
        public void SetColorFilter(Android.Graphics.Color color) => ColorFilter = color;
    }

    [Register("android/widget/ImageButton", DoNotGenerateAcw = true)]
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/CompoundButton", DoNotGenerateAcw = true)]
    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    [Register("android/widget/CheckBox", DoNotGenerateAcw = true)]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/Switch", DoNotGenerateAcw = true)]
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/RadioButton", DoNotGenerateAcw = true)]
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [Register("android/widget/LinearLayout", DoNotGenerateAcw = true)]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Orientation Orientation { get; set; }

        [Register("android/widget/LinearLayout$LayoutParams", DoNotGenerateAcw = true)]
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    [Register("android/widget/RadioGroup", DoNotGenerateAcw = true)]
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// A RadioButton checked by hand or by a click does not uncheck the others or update
        /// CheckedRadioButtonId in this stub, while Android's RadioGroup tracks its children's
        /// checked state.
        /// </summary>
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId { get; private set; } = NoId;

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
                return;
            CheckedRadioButtonId = id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton button)
                    button.Checked = button.Id == id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }

            public int CheckedId { get; }
        }
    }

    [Register("android/widget/FrameLayout", DoNotGenerateAcw = true)]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/ScrollView", DoNotGenerateAcw = true)]
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ScrollY { get; private set; }
        /// <summary>
        /// The offset is not clamped to the content here, while Android keeps it within the
        /// scrollable range.
        /// </summary>
        public void ScrollTo(int x, int y) => ScrollY = y;
        public void SmoothScrollTo(int x, int y) => ScrollY = y;
    }

    [Register("android/widget/Adapter", DoNotGenerateAcw = true)]
    public interface IAdapter : IJavaObject, Java.Interop.IJavaPeerable
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    [Register("android/widget/SpinnerAdapter", DoNotGenerateAcw = true)]
    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    [Register("android/widget/ListAdapter", DoNotGenerateAcw = true)]
    public interface IListAdapter : IAdapter
    {
    }

    [Register("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);

        internal event EventHandler DataSetChanged;
    }

    [Register("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();

        public ArrayAdapter(Context context, int resource) { this.context = context; this.resource = resource; }
        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects) : this(context, resource) { items.AddRange(objects); }

        public Context Context => context;
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => ItemAt(position);
        protected virtual Java.Lang.Object ItemAt(int position) => items[position];
        public override long GetItemId(int position) => position;
        public void Add(Java.Lang.Object item) { items.Add(item); NotifyDataSetChanged(); }
        public void Clear() { items.Clear(); NotifyDataSetChanged(); }
        /// <summary>
        /// Ignored in this stub, while Android uses the resource for the drop-down rows.
        /// </summary>
        public virtual void SetDropDownViewResource(int resource) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The resource given to the constructor is not inflated: rows are plain TextViews
            // here, while Android inflates that layout.
            var view = convertView as TextView ?? new TextView(context);
            view.Text = ItemAt(position)?.ToString();
            return view;
        }
    }

    [Register("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
    public class ArrayAdapter<T> : ArrayAdapter
    {
        readonly List<T> values = new List<T>();

        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource) { values.AddRange(objects); }

        public override int Count => values.Count;
        protected override Java.Lang.Object ItemAt(int position) => values[position] as Java.Lang.Object ?? new Java.Lang.String(values[position]?.ToString());
        public new T GetItem(int position) => values[position];
    }

    [Register("android/widget/AdapterView", DoNotGenerateAcw = true)]
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public virtual int SelectedItemPosition { get; private set; } = InvalidPosition;

        /// <summary>A selection made on the data changed, that the next layout reports (null for none).</summary>
        int? reportedOnLayout;

        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition && position != reportedOnLayout)
                return;
            reportedOnLayout = null;
            SelectedItemPosition = position;
            // The row view passed is always null here, where Android passes the selected row's
            // view.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, position));
        }

        /// <summary>
        /// A selection that a change of the adapter's data makes: selected at once, and reported as Android reports it,
        /// on the next layout (on the main thread, after the code that changed the data has gone on; at the latest when
        /// the row is selected again), unless another selection was made by then.
        /// </summary>
        protected void SetSelectionOnLayout(int position)
        {
            if (position == SelectedItemPosition)
                return;
            SelectedItemPosition = position;
            reportedOnLayout = position;
            PostDelayed(() =>
            {
                if (reportedOnLayout == position)
                    SetSelection(position);
            }, LayoutDelayMillis);
        }

        const int LayoutDelayMillis = 250;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    [Register("android/widget/Spinner", DoNotGenerateAcw = true)]
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Setting an adapter selects nothing here, while Android selects the first row when the
        /// adapter has items.
        /// </summary>
        public ISpinnerAdapter Adapter { get; set; }
        public Java.Lang.Object SelectedItem => Adapter == null || SelectedItemPosition < 0 ? null : Adapter.GetItem(SelectedItemPosition);
    }

    [Register("android/widget/ListView", DoNotGenerateAcw = true)]
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IListAdapter Adapter { get; set; }
    }

    [Register("android/widget/ProgressBar", DoNotGenerateAcw = true)]
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Not clamped in this stub, unlike Android, which keeps the progress within its range up
        /// to Max.
        /// </summary>
        public virtual int Progress { get; set; }
        public virtual int Max { get; set; } = 100;
        public virtual bool Indeterminate { get; set; }
    }

    [Register("android/widget/SeekBar", DoNotGenerateAcw = true)]
    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public override int Progress
        {
            get => base.Progress;
            set
            {
                var clamped = Math.Max(0, Math.Min(Max, value));
                if (clamped == base.Progress)
                    return;
                base.Progress = clamped;
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, clamped, false));
            }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    [Register("android/widget/RatingBar", DoNotGenerateAcw = true)]
    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RatingBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        float rating;

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public float Rating
        {
            get => rating;
            set
            {
                // The rating is neither rounded nor held to NumStars here, and the event runs even
                // when the value does not change, while Android does both and reports only
                // changes.
                rating = value;
                RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, false));
            }
        }

        public int NumStars { get; set; } = 5;

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser) { RatingBar = ratingBar; Rating = rating; FromUser = fromUser; }

            public RatingBar RatingBar { get; }
            public float Rating { get; }
            public bool FromUser { get; }
        }
    }

    [Register("android/widget/ViewFlipper", DoNotGenerateAcw = true)]
    public class ViewFlipper : FrameLayout
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewFlipper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        int displayed;

        /// <summary>As Android's ViewAnimator: only the displayed child is visible, the others are gone.</summary>
        public virtual int DisplayedChild
        {
            get => displayed;
            set
            {
                displayed = ChildCount == 0 ? 0 : value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
                for (var i = 0; i < ChildCount; i++)
                    GetChildAt(i).Visibility = i == displayed ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override void AddView(View child)
        {
            base.AddView(child);
            child.Visibility = ChildCount - 1 == displayed ? ViewStates.Visible : ViewStates.Gone;
        }

        public Android.Views.Animations.Animation InAnimation { get; set; }
        public Android.Views.Animations.Animation OutAnimation { get; set; }
        /// <summary>
        /// Both ignore the resource here, so no animation is set, while Android loads it into
        /// InAnimation or OutAnimation.
        /// </summary>
        public void SetInAnimation(Context context, int resourceID) { }
        public void SetOutAnimation(Context context, int resourceID) { }
        public virtual void ShowNext() => DisplayedChild++;
        public virtual void ShowPrevious() => DisplayedChild--;
    }

    [Register("android/widget/DatePicker", DoNotGenerateAcw = true)]
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        protected DatePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Year { get; private set; } = DateTime.Today.Year;
        public int Month { get; private set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Today.Day;
        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);
        public long MinDate { get; set; }
        public long MaxDate { get; set; }

        /// <summary>
        /// There is no check against MinDate or MaxDate here, while Android keeps the date within
        /// them.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }

    [Register("android/widget/PopupMenu", DoNotGenerateAcw = true)]
    public class PopupMenu : Java.Lang.Object
    {
        readonly Context context;

        public PopupMenu(Context context, View anchor) { this.context = context; Anchor = anchor; }
        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor) { Gravity = gravity; }
        public PopupMenu(Context context, View anchor, GravityFlags gravity, int popupStyleAttr, int popupStyleRes) : this(context, anchor, gravity) { }
        protected PopupMenu(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public GravityFlags Gravity { get; }

        public View Anchor { get; }
        public IMenu Menu { get; } = new Android.Views.Menu();
        public MenuInflater MenuInflater => new MenuInflater(context);
        public bool IsShowing { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler DismissEvent;

        static readonly List<PopupMenu> showing = new List<PopupMenu>();

        /// <summary>The popup menus showing now, the last shown last.</summary>
        public static IReadOnlyList<PopupMenu> Showing
        {
            get
            {
                lock (showing)
                    return showing.ToArray();
            }
        }

        public virtual void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);

        public void Show()
        {
            // Nothing appears on screen here, unlike Android; the menu is only recorded in
            // Showing.
            IsShowing = true;
            lock (showing)
                showing.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (showing)
                showing.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool PerformItemClick(int itemId) => PerformItemClick(Menu.FindItem(itemId));

        /// <summary>As a tap on the item: the item's own listener, else MenuItemClick; the menu closes.</summary>
        public bool PerformItemClick(IMenuItem item)
        {
            if (item == null || !item.IsEnabled)
                return false;
            var handled = (item as Android.Views.MenuItem)?.Listener?.OnMenuItemClick(item) ?? false;
            if (!handled && MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                handled = args.Handled;
            }
            Dismiss();
            return handled;
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    [Register("android/widget/Toast", DoNotGenerateAcw = true)]
    public class Toast : Java.Lang.Object
    {
        Toast(string text, ToastLength duration) { Text = text; Duration = duration; }

        public string Text { get; }
        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(Android.Content.Res.Resources.System.GetString(resId), duration);

        /// <summary>No screen here shows it.</summary>
        public void Show() { }
    }
}
