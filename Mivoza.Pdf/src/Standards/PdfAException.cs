using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Standards;

namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// PDF/A specific exception.
    /// </summary>
    public class PdfAException : PdfException
    {
        
        /// <summary>
        /// Creates new instance of PdfAException.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="message">Error message.</param>
        public PdfAException(PdfAError errorCode, string message) : base(message)
        {
            // The code is kept apart from the message so callers can branch on the error type
            // without parsing text.
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Gets error code.
        /// </summary>
        public PdfAError ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        /// <summary>
        /// Set only in the constructor, so the code never changes after construction.
        /// </summary>
        PdfAError errorCode;
    }
}
