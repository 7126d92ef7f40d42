/*
 * Carries an alert dialog's message, optional title and a callback for when the dialog closes; all
 * three are set only by the constructors.
 */
using System;
using MvvmCross.Views;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Helpers
{
    /// <summary>
    /// The message containing the title and content of an alert dialog.
    /// </summary>
    public class AlertDialogEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public string Title { get; private set; }

        public Action DialogClosedAction { get; private set; }

        /// <summary>
        /// Delegates to the three-argument constructor with an empty title, so this overload never
        /// leaves Title null.
        /// </summary>
        public AlertDialogEventArgs(string message, Action dialogClosedAction) : this(message, string.Empty, dialogClosedAction)
        {
        }

        public AlertDialogEventArgs(string message, string title, Action dialogClosedAction)
        {
            Message = message;
            Title = title;
            DialogClosedAction = dialogClosedAction;
        }
    }
}
