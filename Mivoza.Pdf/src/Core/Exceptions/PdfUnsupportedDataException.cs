#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs when trying to read or write unsupported data.
    /// </summary>
    public class PdfUnsupportedDataException : PdfException
    {
        /// <summary>
        /// Passes a null inner exception, so the message alone must say which data is unsupported.
        /// </summary>
        internal PdfUnsupportedDataException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Separate from PdfInvalidDataException, so callers can tell valid but unsupported data
        /// apart from corrupt data.
        /// </summary>
        internal PdfUnsupportedDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
