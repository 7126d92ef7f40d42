/*
 * Event arguments carrying a single text message.
 */
using System;

namespace Pohoda.Core.Helpers
{
    public class TextEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
