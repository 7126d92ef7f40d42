// Stand-in for Clans.Fab (FloatingActionButton, FloatingActionMenu, Label): a button, and a menu of buttons
// that opens and closes; nothing is drawn.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Clans.Fab
{
    [Register("com/github/clans/fab/FloatingActionButton", DoNotGenerateAcw = true)]
    public class FloatingActionButton : Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Only stored in this stub; Clans.Fab also sets the text of the button's label.
        /// </summary>
        public string LabelText { get; set; }
    }

    [Register("com/github/clans/fab/FloatingActionMenu", DoNotGenerateAcw = true)]
    public class FloatingActionMenu : ViewGroup
    {
        public FloatingActionMenu(Context context) : base(context) { }
        public FloatingActionMenu(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected FloatingActionMenu(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool IsOpened { get; private set; }

        public event EventHandler<MenuToggleEventArgs> MenuToggle;

        /// <summary>
        /// Ignores animate and only flips IsOpened and raises MenuToggle, whereas Clans.Fab also
        /// shows or hides the menu's buttons.
        /// </summary>
        public void Open(bool animate) => Toggle(true);
        public void Close(bool animate) => Toggle(false);

        void Toggle(bool opened)
        {
            if (IsOpened == opened)
                return;
            IsOpened = opened;
            MenuToggle?.Invoke(this, new MenuToggleEventArgs(opened));
        }

        public class MenuToggleEventArgs : EventArgs
        {
            public MenuToggleEventArgs(bool opened) { Opened = opened; }

            public bool Opened { get; }
        }
    }
}

namespace Clans.Fab
{
    [Register("com/github/clans/fab/Label", DoNotGenerateAcw = true)]
    public class Label : Android.Widget.TextView
    {
        public Label(Context context) : base(context) { }
        public Label(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Label(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
