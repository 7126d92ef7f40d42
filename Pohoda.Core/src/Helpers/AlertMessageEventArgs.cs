/*
 * Carries the text of a transient alert, an optional action button label with its click callback,
 * and how long the alert stays shown.
 */
using System;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Helpers
{
    public class AlertMessageEventArgs : EventArgs
    {
        public enum MessageLength
        {
            Short,
            Long,
            Infinite
        }

        /// <summary>
        /// Only the message is required; button text and action default to null and duration to
        /// Long.
        /// </summary>
        public AlertMessageEventArgs(string message, string buttonMessage = null, Action buttonClickAction = null, MessageLength duration = MessageLength.Long)
        {
            Message = message;
            ButtonMessage = buttonMessage;
            ButtonClickAction = buttonClickAction;
            Duration = duration;
        }

        public string Message { get; set; }
        public string ButtonMessage { get; set; }
        public Action ButtonClickAction { get; set; }
        public MessageLength Duration { get; set; }
    }
}
