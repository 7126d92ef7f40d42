#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs when trying to read or write corrupted, omitted or invalid data.
    /// </summary>
    public class PdfInvalidDataException : PdfException
    {
        /// <summary>
        /// Passes a null inner exception, so InnerException is null when corrupt or missing data is
        /// reported this way.
        /// </summary>
        internal PdfInvalidDataException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Keeps the underlying cause, such as a parse or stream error, reachable through
        /// InnerException for callers diagnosing invalid data.
        /// </summary>
        internal PdfInvalidDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
