/*
 * Names an image XObject to draw and decodes it on demand. The Image getter passes the stream
 * given to the internal constructor to PdfImageDecoder.Decode with false, and caches the result.
 * Only the ID is written, followed by a space and the base-class output.
 */
using Mivoza.Pdf.Pcl;
using System;

using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
	{
		public PdfDisplayImageXObjectOperator()
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
		}

		public PdfDisplayImageXObjectOperator(PdfCosName imageID)
			: this(imageID, null)
		{
		}

		internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream imageXObject)
			: base(PdfContentStreamOperatorType.DisplayXObject)
		{
			_imageID = imageID;
			_imageXObject = imageXObject;
		}

		private PdfCosName _imageID;

		private PdfCosStream _imageXObject;

		private PdfVisualImage _image;

		public PdfCosName ImageID
		{
			get
			{
				return _imageID;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("ImageID");
				}
				_imageID = value;
			}
		}

		public PdfVisualImage Image
		{
			get
			{
				if (_image == null)
				{
					// The cache is keyed on null, so a null result from Decode means decoding runs
					// again on every get. The public constructors leave the stream null.
					_image = PdfImageDecoder.Decode(_imageXObject, false);
				}

				return _image;
			}
		}
		internal override void Write(System.IO.Stream stream)
		{
			if (_imageID != null)
			{
				PdfTokenWriter.WriteText(stream, _imageID.Value);

				stream.WriteByte(0x20);

				base.Write(stream);
			}
		}
	}
}
