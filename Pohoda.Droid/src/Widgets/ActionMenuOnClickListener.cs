/*
 * Wraps an async delegate as an Android menu-item click listener. A click starts the task without
 * awaiting it and sends any failure to the error log and the unexpected-error dialog.
 */
using System;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Views;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Widgets
{
    /// <summary>
    /// Action menu item click listener, call async action when Item is clicked
    /// </summary>
    public class ActionMenuOnClickListener : Java.Lang.Object, IMenuItemOnMenuItemClickListener
    {
        /// <summary>
        /// Set once in the constructor and started on every click.
        /// </summary>
        private Func<Task> Action { get; }

        public ActionMenuOnClickListener(Func<Task> action)
        {
            this.Action = action;
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // The returned task is not awaited, so the click handler returns before the action
            // finishes and failures are reported only through the logging callback.
            this.Action
                .Invoke()
                .LogErrorsIfFailed(e => LogProvider.ErrorLog.LogErrorAndShowUnexpectedErrorDialog(LoggedError.Create(e, nameof(ActionMenuOnClickListener) + "." + nameof(this.OnMenuItemClick))));

            // Returning true tells Android the click was consumed, so no further handling of this
            // menu item takes place.
            return true;
        }
    }
}
