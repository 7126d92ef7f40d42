// Stand-in for Mono.Android's Android.Views.View and ViewGroup: a tree of views with ids, found by
// id. No measuring, layout or drawing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        bool focused;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public ViewGroup Parent { get; internal set; }
        public View RootView => Parent == null ? this : Parent.RootView;
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Focusable { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public bool HasFocus => focused;
        public bool IsFocused => focused;
        public virtual float Alpha { get; set; } = 1f;
        public virtual float TranslationY { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        /// <summary>
        /// Sizes are always zero in this stub, since nothing is laid out, unlike Android, which
        /// reports the measured and laid-out size.
        /// </summary>
        public int Width => 0;
        public int Height => 0;
        public int MeasuredWidth => 0;
        public int MeasuredHeight => 0;
        public Android.Views.Animations.Animation Animation { get; private set; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<KeyEventArgs> KeyPress;

        IOnClickListener clickListener;

        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        internal bool HasClickHandlers => Click != null;

        /// <summary>As a tap on the view: its click listener and Click handlers run.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view clicks nothing here, though Android's PerformClick still calls the
            // click listener of a disabled view.
            if (!Enabled)
                return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        public virtual bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        /// <summary>
        /// Focus is kept per view in this stub: taking it does not clear it from another view,
        /// while Android lets only one view in a window hold focus.
        /// </summary>
        public bool RequestFocus()
        {
            if (!Focusable || focused)
                return focused;
            focused = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public virtual void ClearFocus()
        {
            if (!focused)
                return;
            focused = false;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Background color and resource are dropped in this stub, while Android applies them.
        /// </summary>
        public virtual void SetBackgroundColor(Color color) { }
        public virtual void SetBackgroundResource(int resid) { }
        public void StartAnimation(Android.Views.Animations.Animation animation) => Animation = animation;
        public void ClearAnimation() => Animation = null;
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        public Android.OS.IBinder WindowToken => null;
        public void Invalidate() { }
        public virtual bool RequestRectangleOnScreen(Rect rectangle, bool immediate) => false;
        public int Top => 0;
        public int Bottom => Height;
        public virtual void RequestLayout() { }

        public bool Post(Action action)
        {
            Android.OS.Looper.MainLooper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Android.OS.Looper.MainLooper.Post(action));
            return true;
        }

        public interface IOnClickListener : Java.Interop.IJavaPeerable, IJavaObject
        {
            void OnClick(View v);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public T FindViewById<T>(int id) where T : View => FindById(id) as T;
        public View FindViewById(int id) => FindById(id);

        internal virtual View FindById(int id) => Id == id && id != NoId ? this : null;
    }

    [Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
    public class ViewGroup : View
    {
        // Copied on each change and swapped in whole: a reader on another thread sees the children before or after
        // a change, never a list half changed (off a device the views change on any thread).
        volatile List<View> children = new List<View>();
        readonly object changing = new object();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index)
        {
            var shown = children;
            return index >= 0 && index < shown.Count ? shown[index] : null;
        }

        void Change(Action<List<View>> change)
        {
            lock (changing)
            {
                var changed = new List<View>(children);
                change(changed);
                children = changed;
            }
        }

        /// <summary>
        /// A child that already has a parent is moved over here without leaving its old parent,
        /// where Android throws an IllegalStateException.
        /// </summary>
        public virtual void AddView(View child)
        {
            Change(views => views.Add(child));
            child.Parent = this;
        }

        public virtual void AddView(View child, int index)
        {
            Change(views => views.Insert(index < 0 ? views.Count : index, child));
            child.Parent = this;
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public virtual void RemoveAllViews() => ReplaceViews(new List<View>());

        /// <summary>Puts the views in place of all the children in one change.</summary>
        internal void ReplaceViews(List<View> views)
        {
            List<View> removed = null;
            Change(old =>
            {
                removed = new List<View>(old);
                old.Clear();
                old.AddRange(views);
            });
            foreach (var child in removed)
                if (!views.Contains(child))
                    child.Parent = null;
            foreach (var child in views)
                child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            var removed = false;
            Change(views => removed = views.Remove(view));
            if (removed)
                view.Parent = null;
        }

        [Register("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        [Register("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        internal override View FindById(int id)
        {
            var found = base.FindById(id);
            var shown = children;
            for (int i = 0; found == null && i < shown.Count; i++)
                found = shown[i].FindById(id);
            return found;
        }
    }
}
