#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs when the page content object value is not valid.
    /// </summary>
    public class PdfInvalidPageContentException : PdfException
    {
        /// <summary>
        /// Initializes an instance of PdfInvalidPageContentException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PdfInvalidPageContentException(string message) 
            : this(message, null)
        {
        }

        /// <summary>
        /// Only the one-argument constructor is public, so outside code can raise this exception
        /// but cannot attach an inner exception to it.
        /// </summary>
        internal PdfInvalidPageContentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
