/*
 * Holds the COS dictionary that the typed shading subclasses read and write, together with the
 * color space parsed from or written to its /ColorSpace entry. CreateFromCosDictionary wraps a
 * parsed dictionary in the subclass chosen by /ShadingType.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	public class PdfShading
	{
		private PdfCosDictionaryContainer cosDictionary;

		private PdfColorSpace colorSpace;

		internal PdfCosDictionaryContainer CosDictionary
		{
			get
			{
				return cosDictionary;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorSpace", "ColorSpace cannot be null.");
				}
				colorSpace = value;
				cosDictionary["/ColorSpace"] = colorSpace.FileObject;
			}
		}

		public bool AntiAlias
		{
			get
			{
				// An absent /AntiAlias entry reads as false.
				return cosDictionary.GetBoolValue("/AntiAlias", false);
			}
			set
			{
				cosDictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value);
			}
		}

		internal PdfShading()
		{
			cosDictionary = new PdfCosDictionaryContainer();
			// New shadings start in an RGB color space; subclasses replace it when a color is set.
			ColorSpace = new PdfRgbColorSpace();
		}

		internal PdfShading(PdfCosDictionaryContainer cosDictionary)
		{
			this.cosDictionary = cosDictionary;
			PdfCosObject pdfCosObject = cosDictionary[PdfNames.ColorSpace];
			if (pdfCosObject != null)
			{
				// A missing /ColorSpace leaves colorSpace null, and the subclasses check for that
				// before recovering colors.
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
			}
		}

		internal static PdfShading CreateFromCosDictionary(PdfCosDictionaryContainer cosDictionary)
		{
			PdfShading result = null;
			// /ShadingType is read with a default of 0 and truncated to int, so a missing entry or
			// any type but 1, 2 or 3 yields a plain PdfShading; 2.0, for example, yields
			// PdfAxialShading.
			int num = (int)cosDictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0);
			switch (num)
			{
			case 1:
				result = new PdfFunctionShading(cosDictionary);
				break;
			case 2:
				result = new PdfAxialShading(cosDictionary);
				break;
			case 3:
				result = new PdfRadialShading(cosDictionary);
				break;
			default:
				result = new PdfShading(cosDictionary);
				break;
			}
			return result;
		}
	}
}
