/*
 * Outcome of handling an EET exception: whether it was handled, plus an optional message for the
 * user.
 */
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Eet
{
    public class EetHandleExceptionResult  
    {
        public bool IsHandled { get; set; }

        public string Message { get; set; }
       
        /// <summary>
        /// Leaves Message null.
        /// </summary>
        public EetHandleExceptionResult(bool isHandled) : this(isHandled, null)
        {
        }

        public EetHandleExceptionResult(bool isHandled, string message)
        {
            IsHandled = isHandled;
            Message = message;
        }
    }
}
