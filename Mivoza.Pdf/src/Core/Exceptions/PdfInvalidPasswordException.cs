#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs when password, specified for PDF document, is not valid.
    /// </summary>
    public class PdfInvalidPasswordException : PdfException
    {
        /// <summary>
        /// Passes a null inner exception, so a rejected password is reported by its message alone.
        /// </summary>
        internal PdfInvalidPasswordException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Internal, so only this assembly raises password errors; callers catch this type to tell
        /// a wrong password from corrupt data.
        /// </summary>
        internal PdfInvalidPasswordException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
