using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents the Document Security Store Stream dictionary. 
	/// </summary>
	public class PdfDocumentSecurityStoreItem
	{
		PdfCosStream cosStream;

		/// <summary>
		/// Initializes new instance of PdfDocumentSecurityStoreItem.
		/// </summary>
		/// <param name="data">Sets PdfDocumentSecurityStoreItem data.</param>
		public PdfDocumentSecurityStoreItem(byte[] data)
		{
			// The bytes are written to a block stream and passed through FlateEncode, and the
			// stream is marked FlateDecode.
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			cosStream = new PdfCosStream();
			cosStream.InternalStream = new PdfBlockStream();
			cosStream.InternalStream.Write(data, 0, data.Length);
			cosStream.InternalStream = StreamFilters.FlateEncode((System.IO.Stream)cosStream.InternalStream);
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}

		internal PdfDocumentSecurityStoreItem(PdfCosStream cosStream)
		{
			// The wrapped stream is used as is and may be null when an array element was not a
			// stream.
			this.cosStream = cosStream;
		}

		internal PdfCosStream CosStream
		{
			get
			{
				return cosStream;
			}
		}

		/// <summary>
		/// Gets data.
		/// </summary>
		public System.IO.Stream Data
		{
			get
			{
				// This returns the decoded content, not the raw stored bytes.
				return cosStream.DecodedStream;
			}
		}
	}
}
