#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs during the encryption of PDF document.
    /// </summary>
    public class PdfEncryptionException : PdfException
    {
        /// <summary>
        /// Passes a null inner exception; use the two-argument form to keep the underlying cause of
        /// a failed encryption.
        /// </summary>
        internal PdfEncryptionException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Derives from PdfException, so handlers catching PdfException also catch encryption
        /// failures unless an earlier catch is more specific.
        /// </summary>
        internal PdfEncryptionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
