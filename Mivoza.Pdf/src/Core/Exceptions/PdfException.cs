/*
 * Base for the library's PDF exceptions; its constructors are internal, so only this assembly
 * creates them, passing a message and optional inner exception to Exception.
 */
#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents a common PDF exception.
    /// </summary>
    public class PdfException : Exception
    {
        /// <summary>
        /// Forwards with a null inner exception.
        /// </summary>
        internal PdfException(string message)
            : this(message, null)
        {
        }

        internal PdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
