using System;
using Android.Content;
using Java.Lang;

namespace Pohoda.Droid.Dialogs
{
    /// <inheritdoc cref="IDialogInterfaceOnCancelListener"/>
    public class DialogOnCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        private Action<IDialogInterface> onCancelAction;
        /// <summary>
        /// EventHandler as dialog listener
        /// </summary>
        /// <param name="onCancelAction">action called when the dialog is cancelled</param>
        public DialogOnCancelListener(Action<IDialogInterface> onCancelAction)
        {
            this.onCancelAction = onCancelAction;
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // A null action is allowed, and the cancel is then ignored.
            onCancelAction?.Invoke(dialog);
        }
    }
}
