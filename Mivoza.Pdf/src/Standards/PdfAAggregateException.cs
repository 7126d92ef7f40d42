using System.Collections.Generic;

namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// Represents aggregated PDF/A exception consisting of multiple basic PDF/A exceptions.
    /// </summary>
    public class PdfAAggregateException : PdfAException
    {
        PdfAExceptionCollection innerExceptions;
        /// <summary>
        /// Only the library builds aggregates; the message and code describe the whole group, and
        /// each inner exception keeps its own code.
        /// </summary>
        internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> innerExceptions) : base(errorCode, message)
        {
            // The wrapper gives callers read-only access, but it is built over the caller's list,
            // so later changes to that list still show.
            this.innerExceptions = new PdfAExceptionCollection(innerExceptions);
        }

        /// <summary>
        /// Gets aggregated inner PDF/A exceptions.
        /// </summary>
        public PdfAExceptionCollection InnerExceptions
        {
            get
            {
                return innerExceptions;
            }
        }
    }
}
