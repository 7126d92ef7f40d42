using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents device n attributes.
	/// </summary>
	public class PdfDeviceNAttributes
	{
		/// <summary>
		/// The same dictionary instance is stored, not a copy, so changes reach the document
		/// object.
		/// </summary>
		private PdfCosDictionary m_attributesDictionary = null;

		internal PdfDeviceNAttributes(PdfCosDictionary attributesDictionary)
		{
			m_attributesDictionary = attributesDictionary;
		}

		/// <summary>
		/// Initializes a new instance of the PdfDeviceNAttributes class.
		/// </summary>
		public PdfDeviceNAttributes() :
			this(new PdfCosDictionaryContainer())
		{

		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return m_attributesDictionary;
			}
			set
			{
				m_attributesDictionary = value;
			}
		}
	}
}
