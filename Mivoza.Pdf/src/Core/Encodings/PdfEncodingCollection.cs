#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace Mivoza.Pdf.Core.Encodings
{
    /// <summary>
    /// Represents a collection of encodings.
    /// </summary>
    public class PdfEncodingCollection : Collection<PdfEncoding>
    {
        #region Ctors

        /// <summary>
        /// The constructor is internal, so code outside this assembly can read and change the
        /// collection but cannot create one.
        /// </summary>
        internal PdfEncodingCollection()
        {
        }

        #endregion Ctors
    }
}
