/*
 * Models the operator that selects the stroking color space by resource name. Write emits the name
 * and the operator. When a different color space object was assigned through ColorSpace and a
 * context is available, it also stores that object under the same name in the content stream's
 * ColorSpace resources.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'CS' set stroke color space operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfCosName colorSpaceName;
		/// <summary>
		/// Set only by the ColorSpace setter; a space passed to the internal constructor leaves it
		/// false, so Write does not add that space to the resources.
		/// </summary>
		private bool colorSpaceChanged;
		private PdfColorSpace colorSpace;

		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetStrokeColorSpaceOperator() : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="colorSpaceID">The color space ID.</param>
		public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
			colorSpaceName = colorSpaceID;
		}

		internal PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace space) : this(colorSpaceID)
		{
			colorSpace = space;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The color space ID.
		/// </summary>
		public PdfCosName ColorSpaceID
		{
			get
			{
				return colorSpaceName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorSpaceID");
				}
				colorSpaceName = value;
			}
		}

		/// <summary>
		/// Gets or sets PDF color space.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				// True when the new value differs from the current one; assigning the current
				// value again clears it.
				colorSpaceChanged = value != colorSpace;
				colorSpace = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			if (colorSpaceName != null)
			{
				PdfTokenWriter.WriteText(stream, colorSpaceName.Value);
				stream.WriteByte((byte)' ');
				base.Write(stream);

				// Registration needs all three: a pending change, a space to store, and a context
				// whose container holds the resources.
				if (colorSpaceChanged && colorSpace != null && Context != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources == null)
					{
						resources = new PdfCosDictionary();
						Context.ContentStreamContainer[PdfNames.Resources] = resources;
					}

					PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
					if (colorSpaces == null)
					{
						colorSpaces = new PdfCosDictionary();
						resources[PdfNames.ColorSpace] = colorSpaces;
					}

					// Replaces any entry already stored under this name.
					colorSpaces[colorSpaceName] = colorSpace.FileObject;
				}
			}
		}
		#endregion
	}
}
