/*
 * Sets the fill colour space by its resource name and can register the colour space object when
 * written. Write emits the name, a space and the base-class output. If the ColorSpace setter
 * changed the object and Context is set, it creates Resources and its ColorSpace dictionary when
 * they are missing. It then stores the colour space's CosObject under the name.
 */
using Mivoza.Pdf.Pcl;
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
	{
		public PdfSetFillColorSpaceOperator()
			: base(PdfContentStreamOperatorType.SetFillColorSpace)
		{
		}

		public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID)
			: base(PdfContentStreamOperatorType.SetFillColorSpace)
		{
			_colorSpaceID = colorSpaceID;
		}

		internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
			: this(colorSpaceID)
		{
			_colorSpace = colorSpace;
		}

		/// <summary>
		/// Only the ColorSpace setter sets this flag. A colour space given through the internal
		/// constructor is therefore not registered in the resources.
		/// </summary>
		private bool _isChanged;

		private PdfCosName _colorSpaceID;

		private PdfColorSpace _colorSpace;

		public PdfCosName ColorSpaceID
		{
			get
			{
				return _colorSpaceID;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("ColorSpaceID");
				}
				_colorSpaceID = value;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return _colorSpace;
			}
			set
			{
				_isChanged = !(value == _colorSpace);

				_colorSpace = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// With a null name, nothing is written and no resources are touched, even if a colour
			// space is pending.
			if (_colorSpaceID != null)
			{
				PdfTokenWriter.WriteText(stream, _colorSpaceID.Value);

				stream.WriteByte(0x20);

				base.Write(stream);

				if (_isChanged && (_colorSpace != null) && (this.Context != null))
				{
					PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

					if (resources == null)
					{
						resources = new PdfCosDictionary();

						this.Context.ContentStreamContainer[PdfNames.Resources] = resources;
					}

					PdfCosDictionary colorSpaceDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;

					if (colorSpaceDictionary == null)
					{
						colorSpaceDictionary = new PdfCosDictionary();

						resources[PdfNames.ColorSpace] = colorSpaceDictionary;
					}

					//modify color space dictionary
					colorSpaceDictionary[_colorSpaceID] = _colorSpace.CosObject;
				}
			}
		}
	}
}
