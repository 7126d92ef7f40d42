// Stand-in for Mono.Android's dialogs (Android.App.Dialog, AlertDialog with its Builder,
// DatePickerDialog, Android.Content.IDialogInterface and its listeners): a dialog keeps what it shows
// (title, message, buttons, content view) and runs its listeners as a person's tap would
// (PerformButtonClick, Cancel); the dialogs showing are listed, the last shown on top, as the window
// manager stacks their windows; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;

namespace Android.Content
{
    [Register("android/content/DialogInterface", DoNotGenerateAcw = true)]
    public interface IDialogInterface : IJavaObject, IJavaPeerable
    {
        void Cancel();
        void Dismiss();
    }

    [Register("android/content/DialogInterface$OnClickListener", DoNotGenerateAcw = true)]
    public interface IDialogInterfaceOnClickListener : IJavaObject, IJavaPeerable
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    [Register("android/content/DialogInterface$OnCancelListener", DoNotGenerateAcw = true)]
    public interface IDialogInterfaceOnCancelListener : IJavaObject, IJavaPeerable
    {
        void OnCancel(IDialogInterface dialog);
    }

    [Register("android/content/DialogInterface$OnDismissListener", DoNotGenerateAcw = true)]
    public interface IDialogInterfaceOnDismissListener : IJavaObject, IJavaPeerable
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}

namespace Android.App
{
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1,
    }

    [Register("android/app/Dialog", DoNotGenerateAcw = true)]
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        View content;
        IDialogInterfaceOnCancelListener cancelListener;
        IDialogInterfaceOnDismissListener dismissListener;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored here, while Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        static readonly List<Dialog> showing = new List<Dialog>();

        /// <summary>The dialogs showing now, the last shown on top (last).</summary>
        public static IReadOnlyList<Dialog> Showing
        {
            get
            {
                lock (showing)
                    return showing.ToArray();
            }
        }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public Window Window { get; } = new Window();

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public virtual void SetContentView(View view) => content = view;
        public virtual void SetContentView(int layoutResID) => content = new LayoutInflater(Context).Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// An empty body: Android would record whether a touch outside the window cancels the
        /// dialog, but here no touch ever reaches a dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            lock (showing)
                showing.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (showing)
                showing.Remove(this);
            // Android posts the show and dismiss listeners to the UI thread's message queue, so
            // they run after Show or Dismiss returns. In this stub the listener and the events run
            // inside the call itself.
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>As the back key: a cancelable dialog runs its cancel listener and closes.</summary>
        public virtual void Cancel()
        {
            // Android's Cancel ignores the cancelable flag, which there only stops the back key
            // and outside touches. Here a dialog set as not cancelable stays open and runs no
            // cancel listener when Cancel is called.
            if (!Cancelable)
                return;
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    [Register("android/app/AlertDialog", DoNotGenerateAcw = true)]
    public class AlertDialog : Dialog
    {
        readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        protected internal AlertDialog(Context context) : base(context) { }

        public string Title { get; private set; }
        public string Message { get; private set; }
        internal IListAdapter ItemAdapter { get; set; }
        internal EventHandler<DialogClickEventArgs> ItemHandler { get; set; }

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;

        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);

        readonly Dictionary<DialogButtonType, Button> buttonViews = new Dictionary<DialogButtonType, Button>();

        /// <summary>The button's one view; a tap on it runs its default (handler, then close) unless a Click handler was added, which replaces it.</summary>
        public Button GetButton(int whichButton)
        {
            // Android creates the buttons only when the dialog is created or shown, so before that
            // GetButton gives null. Here any button set with SetButton has a view at once, even on
            // a dialog never shown.
            if (!buttons.TryGetValue((DialogButtonType)whichButton, out var button))
                return null;
            if (!buttonViews.TryGetValue((DialogButtonType)whichButton, out var view))
            {
                buttonViews[(DialogButtonType)whichButton] = view = new Button(Context) { Text = button.Text };
                view.SetOnClickListener(new DefaultButtonClick(() => { if (!view.HasClickHandlers) PerformButtonClick((DialogButtonType)whichButton); }));
            }
            return view;
        }

        class DefaultButtonClick : Java.Lang.Object, View.IOnClickListener
        {
            readonly Action click;
            public DefaultButtonClick(Action click) { this.click = click; }
            public void OnClick(View v) => click();
        }

        /// <summary>As a tap on the button: its handler runs and the dialog closes.</summary>
        public void PerformButtonClick(DialogButtonType whichButton)
        {
            if (buttons.TryGetValue(whichButton, out var button))
                button.Handler?.Invoke(this, new DialogClickEventArgs((int)whichButton));
            Dismiss();
        }

        /// <summary>
        /// As a tap on a list item: the item's view takes the tap when it handles clicks itself (as a list row with its
        /// own click listener does); else the dialog's handler runs and the dialog closes.
        /// </summary>
        public void PerformItemClick(int position)
        {
            if (ItemAdapter?.GetView(position, null, null)?.PerformClick() == true)
                return;
            ItemHandler?.Invoke(this, new DialogClickEventArgs(position));
            Dismiss();
        }

        [Register("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            Builder Step(Action<AlertDialog> step)
            {
                steps.Add(step);
                return this;
            }

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));
            public Builder SetTitle(int titleId) => Step(d => d.SetTitle(Android.Content.Res.Resources.System.GetString(titleId)));
            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));
            public Builder SetMessage(Java.Lang.ICharSequence message) => Step(d => d.SetMessage(message?.ToString()));
            public Builder SetView(View view) => Step(d => d.SetContentView(view));
            public Builder SetView(int layoutResId) => Step(d => d.SetContentView(layoutResId));
            public Builder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => Step(d => d.SetOnCancelListener(listener));
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogButtonType.Positive, text, handler));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogButtonType.Negative, text, handler));
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogButtonType.Neutral, text, handler));
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) => Step(d => { d.ItemAdapter = adapter; d.ItemHandler = handler; });

            /// <summary>The dialog that Create fills; a library's builder makes its own kind.</summary>
            protected virtual AlertDialog NewDialog(Context context) => new AlertDialog(context);

            public AlertDialog Create()
            {
                var dialog = NewDialog(context);
                foreach (var step in steps)
                    step(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    [Register("android/app/DatePickerDialog", DoNotGenerateAcw = true)]
    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, 0, callBack, year, monthOfYear, dayOfMonth) { }

        /// <summary>
        /// The theme argument is ignored, and the positive button's text is a fixed "OK" where
        /// Android uses its own localized text.
        /// </summary>
        public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.callBack = callBack;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
        }

        public DatePicker DatePicker { get; }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth) { Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }

            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}

namespace Android.Views
{
    [Register("android/view/Window", DoNotGenerateAcw = true)]
    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        /// <summary>The window's width and height (a size in pixels, or MatchParent/WrapContent).</summary>
        public (int Width, int Height) Layout { get; private set; }
        public void SetLayout(int width, int height) => Layout = (width, height);

        /// <summary>The content set on the window's activity; the decor view holds it.</summary>
        internal View Content { get; set; }

        /// <summary>
        /// On Android the decor view is a separate frame that holds the content. Here it is the
        /// content's own root view, or a new empty FrameLayout, which then becomes the content,
        /// when no content is set.
        /// </summary>
        public View DecorView => Content?.RootView ?? (Content = new Android.Widget.FrameLayout(Android.App.Application.Context));

        public View FindViewById(int id) => Content?.FindViewById<View>(id);
    }
}
