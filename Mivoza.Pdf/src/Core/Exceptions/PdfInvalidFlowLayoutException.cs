#region Using Directives

using System;
using System.Resources;

#endregion

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that occurs when flow layout parameters causes a deadlock error.
    /// </summary>
    public class PdfInvalidFlowLayoutException : PdfException
    {
        /// <summary>
        /// Passes a null inner exception, so only the message describes which flow layout
        /// parameters could not be arranged.
        /// </summary>
        internal PdfInvalidFlowLayoutException(string message)
            : this(message, null)
        {
        }

        /// <summary>
        /// Derives from PdfException, so a general PdfException handler also catches layout
        /// failures unless a more specific catch comes first.
        /// </summary>
        internal PdfInvalidFlowLayoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
