using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Specifies the Singapore Post barcode, a two-dimensional barcode defined by the Singapore Post.
	/// </summary>
	public class PdfSingaporePostBarcode : PdfRm4sccBarcode
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfSingaporePostBarcode class.
		/// </summary>
		public PdfSingaporePostBarcode()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSingaporePostBarcode class.
		/// </summary>
		/// <param name="data">
		/// The barcode data.
		/// </param>
		public PdfSingaporePostBarcode(string data)
			: base(data)
		{
		}

		#endregion
	}
}
