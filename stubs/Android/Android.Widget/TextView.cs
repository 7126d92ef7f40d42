// Stand-in for Mono.Android's Android.Widget text views (TextView, EditText, Button, CheckedTextView):
// the text, as Android sets it, passes the view's input filters first (text set whole with an empty destination),
// then raises the change events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    [Register("android/widget/TextView", DoNotGenerateAcw = true)]
    public class TextView : View
    {
        string text = string.Empty;
        IInputFilter[] filters = Array.Empty<IInputFilter>();

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text
        {
            get => text;
            set => Replace(0, text.Length, value ?? string.Empty, true);
        }

        public ICharSequence TextFormatted
        {
            get => new SpannableString(text);
            // Spans are lost here, since only the plain text is kept, while Android keeps them.
            set => Text = value?.ToString();
        }

        public virtual string Hint { get; set; }
        public ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String(Hint); set => Hint = value?.ToString(); }
        public virtual string Error { get; set; }
        public virtual float TextSize { get; set; } = 14f;
        public Typeface Typeface { get; set; } = Typeface.Default;
        public virtual InputTypes InputType { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public int MaxLines { get; set; } = int.MaxValue;
        public int Length() => text.Length;

        public virtual void SetText(string value, BufferType type) => Text = value;
        public void SetText(ICharSequence value, BufferType type) => SetText(value?.ToString(), type);
        public void SetText(int resid) => Text = Resources.GetString(resid);
        public void Append(string text) => Text += text;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        public virtual void SetFilters(IInputFilter[] filters) => this.filters = filters ?? Array.Empty<IInputFilter>();
        public IInputFilter[] GetFilters() => (IInputFilter[])filters.Clone();
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public virtual void SetError(ICharSequence error, Android.Graphics.Drawables.Drawable icon) => Error = error?.ToString();
        /// <summary>
        /// Always null in this stub, also for EditText, which on Android gives an input connection
        /// for the keyboard.
        /// </summary>
        public virtual Android.Views.InputMethods.IInputConnection OnCreateInputConnection(Android.Views.InputMethods.EditorInfo outAttrs) => null;
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public int TextAppearance { get; private set; }
        /// <summary>
        /// Only the resource id is kept here; the style is not applied to the text as it is on
        /// Android.
        /// </summary>
        public void SetTextAppearance(int resId) => TextAppearance = resId;

        /// <summary>The drawables beside the text (left, top, right, bottom); none is drawn.</summary>
        public Android.Graphics.Drawables.Drawable[] GetCompoundDrawables() => (Android.Graphics.Drawables.Drawable[])compoundDrawables.Clone();

        public void SetCompoundDrawables(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) =>
            compoundDrawables = new[] { left, top, right, bottom };

        Android.Graphics.Drawables.Drawable[] compoundDrawables = new Android.Graphics.Drawables.Drawable[4];

        /// <summary>What typing does: replaces [start, end) with the input, as the filters let it through.</summary>
        public void Replace(int start, int end, string input) => Replace(start, end, input, false);

        /// <summary>Text set whole (SetText) passes the filters as Android passes it: all of it as the source, the destination empty.</summary>
        void Replace(int start, int end, string input, bool whole)
        {
            ICharSequence source = new Java.Lang.String(input);
            foreach (var filter in filters)
            {
                var filtered = whole ? filter.FilterFormatted(source, 0, source.Length(), new SpannableString(string.Empty), 0, 0)
                    : filter.FilterFormatted(source, 0, source.Length(), new SpannableString(text), start, end);
                if (filtered != null)
                    source = filtered;
            }
            var replacement = source.ToString();
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(text, start, end - start, replacement.Length));
            text = text.Substring(0, start) + replacement + text.Substring(end);
            TextChanged?.Invoke(this, new TextChangedEventArgs(text, start, end - start, replacement.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
        }

        public bool OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            // Only the EditorAction handlers run here; when none handles it, Android also does the
            // default action, such as moving focus for Next.
            var args = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        sealed class Editable : SpannableString, IEditable
        {
            internal Editable(string text) : base(text) { }
        }
    }

    [Register("android/widget/EditText", DoNotGenerateAcw = true)]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        public void SetSelection(int index) => SetSelection(index, index);

        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop > Length())
                throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Length());
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll() => SetSelection(0, Length());
    }

    [Register("android/widget/Button", DoNotGenerateAcw = true)]
    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/CheckedTextView", DoNotGenerateAcw = true)]
    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CheckedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual bool Checked { get; set; }
        public virtual void Toggle() => Checked = !Checked;
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }

    [Flags]
    public enum ImeFlags
    {
        NoEnterAction = 0x40000000,
    }

    [Register("android/view/inputmethod/EditorInfo", DoNotGenerateAcw = true)]
    public class EditorInfo : Java.Lang.Object
    {
        public ImeFlags ImeOptions { get; set; }
    }

    [Register("android/view/inputmethod/InputConnection", DoNotGenerateAcw = true)]
    public interface IInputConnection : IJavaObject, Java.Interop.IJavaPeerable
    {
    }

    [Register("android/view/inputmethod/InputMethodManager", DoNotGenerateAcw = true)]
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Both always give false in this stub, where Android reports whether the keyboard request
        /// succeeded.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
        public bool ShowSoftInput(View view, ShowFlags flags) => false;
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }
}

namespace Android.OS
{
    [Register("android/os/IBinder", DoNotGenerateAcw = true)]
    public interface IBinder : IJavaObject, Java.Interop.IJavaPeerable
    {
    }
}
