/*
 * Carries an overlay message's text and how long it should show. The one-argument constructor
 * defaults the duration to Short.
 */
using System;

namespace Pohoda.Core.Events
{
    public class ShowOverlayMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public OverlayMessageDuration Duration { get; set; }

        public ShowOverlayMessageEventArgs(string message)
            : this(message, OverlayMessageDuration.Short)
        {
        }

        public ShowOverlayMessageEventArgs(string message, OverlayMessageDuration duration)
        {
            Message = message;
            Duration = duration;
        }

        /// <summary>
        /// Nested in the args class, so code outside it writes
        /// ShowOverlayMessageEventArgs.OverlayMessageDuration.
        /// </summary>
        public enum OverlayMessageDuration
        {
            Short,
            Long
        }
    }
}
