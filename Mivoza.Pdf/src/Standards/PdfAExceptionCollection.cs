using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// Represents collection of PDF/A exceptions, which is a part of an aggregated PDF/A exception.
    /// </summary>
    public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
    {
        /// <summary>
        /// The constructor is internal so only the library creates these collections.
        /// </summary>
        internal PdfAExceptionCollection(List<PdfAException> exceptions) : base(exceptions)
        {
        }
    }
}
