/*
 * Models a circle or ellipse annotation whose look is drawn from its rectangle, rotation, border
 * width, border color, interior color and inherited opacity. Every setter that changes one of
 * these writes the value into the annotation dictionary and then rebuilds the normal appearance
 * stream. BuildNormalAppearance draws the ellipse as four Bézier curves inside the rectangle and
 * paints it with the stroke, fill or both, according to which colors are present. It then stores
 * the compressed stream under /AP /N.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
	public class PdfCircleAnnotation : PdfMarkupAnnotation
	{
		public PdfCircleAnnotation()
		{
			base.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Circle;
			// A new circle starts as a 1 by 1 rectangle with a three-component border color, and
			// its appearance is built at once. The dictionary constructor builds nothing and keeps
			// the stored appearance.
			base.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 1, 1 });
			base.AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[3] { 1, 0, 0 });
			base.annotationType = PdfAnnotationType.Circle;
			this.BuildNormalAppearance();
		}

		internal PdfCircleAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			base.annotationType = PdfAnnotationType.Circle;
		}

		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;
				PdfCosArray colorArray = base.AnnotationDictionary[PdfNames.IC] as PdfCosArray;

				if (colorArray != null)
				{
					// The number of components picks the color space: 1 gives gray, 3 gives RGB
					// and 4 gives CMYK. Any other count returns null. RGB values are scaled to
					// bytes with rounding, so 0.5 becomes 255*0.5+0.5 = 128.
					double[] components = colorArray.ToDoubleArray();
					switch (components.Length)
					{
					case 1:
						color = new PdfGrayColor(components[0]);
						break;

					case 3:
						color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
						break;

					case 4:
						color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
						break;
					}
				}

				return color;
			}

			set
			{
				// The appearance is rebuilt only when the value differs from the current one. A
				// null value removes /IC, which leaves the interior unpainted.
				if (this.InteriorColor != value)
				{
					if (value != null)
					{
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new System.ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
						}

						double[] components = value.ComponentValues;
						base.AnnotationDictionary[PdfNames.IC] = new PdfCosArray(components);
					}
					else
					{
						base.AnnotationDictionary[PdfNames.IC] = null;
					}

					this.BuildNormalAppearance();
				}
			}
		}

		public PdfColor BorderColor
		{
			get
			{
				PdfColor color = null;
				PdfCosArray colorArray = base.AnnotationDictionary[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					double[] components = colorArray.ToDoubleArray();
					switch (components.Length)
					{
					case 1:
						color = new PdfGrayColor(components[0]);
						break;

					case 3:
						color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
						break;

					case 4:
						color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
						break;
					}
				}

				return color;
			}

			set
			{
				// Unlike InteriorColor, this setter rebuilds the appearance even when the value is
				// unchanged.
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new System.ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
					}

					double[] components = value.ComponentValues;
					base.AnnotationDictionary[PdfNames.C] = new PdfCosArray(components);
				}
				else
				{
					base.AnnotationDictionary[PdfNames.C] = null;
				}

				this.BuildNormalAppearance();
			}
		}

		public double BorderWidth
		{
			get
			{
				// The width is 1 when there is no /BS dictionary or it has no /W entry.
				double width = 1;
				PdfCosDictionary borderStyle = base.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

				if (borderStyle != null)
				{
					width = borderStyle.GetNumberValue("/W", 1.0);
				}

				return width;
			}

			set
			{
				if (value < 0)
				{
					throw new System.ArgumentOutOfRangeException("BorderWidth");
				}

				if (this.BorderWidth != value)
				{
					PdfCosDictionary borderStyle = base.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
					// The first width written creates /BS with its /S key set to the name /S.
					if (borderStyle == null)
					{
						borderStyle = new PdfCosDictionary();
						base.AnnotationDictionary[PdfNames.BS] = borderStyle;
						borderStyle[PdfNames.S] = PdfNames.S;
					}

					borderStyle[PdfNames.W] = new PdfCosNumber(value);
					this.BuildNormalAppearance();
				}
			}
		}

		internal override PdfStandardRectangle StandardRectangle
		{
			get
			{
				return base.StandardRectangle;
			}

			set
			{
				// Moving or resizing the rectangle redraws the appearance so the ellipse fits the
				// new box.
				base.StandardRectangle = value;
				this.BuildNormalAppearance();
			}
		}

		internal override void BuildNormalAppearance()
		{
			PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string opacityCommand = "";

			// Opacity below 1 is applied through a named ExtGState that sets both the stroke and
			// the fill alpha. At full opacity the command string stays empty and no ExtGState is
			// written.
			if (this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				PdfCosDictionaryContainer cosDict = new PdfCosDictionaryContainer();
				cosDict[PdfNames.Type] = PdfNames.ExtGState;
				cosDict[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				cosDict[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary extGState = new PdfCosDictionary();
				extGState["/Opacity"] = cosDict;

				resources[PdfNames.ExtGState] = extGState;
				opacityCommand = string.Format("/{0}", "Opacity") + " gs\r\n";
			}

			appearanceStream[PdfNames.Resources] = resources;

			PdfStandardRectangle cropBox = this.StandardRectangle;
			double width = cropBox.Width;
			double height = cropBox.Height;
			int rotation = this.Rotation;
			// For quarter-turn rotations the box is drawn with width and height swapped. The
			// rotation matrix then turns it back onto the page rectangle.
			if (rotation == 90 || rotation == 270 || rotation == -270 || rotation == -90)
			{
				width = cropBox.Height;
				height = cropBox.Width;
			}

			double[] boundingBox = new double[4] { 0, 0, width, height };
			appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);
			double[] matrix = ContentOperatorWriter.BuildPageRotationMatrix(boundingBox, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			appearanceStream.InternalStream = new PdfBlockStream();
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, opacityCommand);
			double borderWidth = this.BorderWidth;

			//initializing string []commands                      
			string[] commands = { "", "f", "S", "B" };

			// Index 0 leaves the path unpainted, 1 fills it, 2 strokes it and 3 does both. A
			// border with positive width sets 2, and an interior color adds 1. So border plus
			// interior gives 3 (B), while an interior alone gives 1 (f).
			int paintOperatorIndex = 0;
			if (this.BorderColor != null && borderWidth > 0)
			{
				// GetComponents fills the shared doubleBuffer and returns how many values it
				// wrote. Only that many values are emitted as the color.
				int componentCount = this.BorderColor.GetComponents(this.doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, this.doubleBuffer, 0, componentCount, true);
				paintOperatorIndex = 2;
			}

			if (this.InteriorColor != null)
			{
				int componentCount = this.InteriorColor.GetComponents(this.doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, this.doubleBuffer, 0, componentCount, false);
				paintOperatorIndex++;
			}

			if (borderWidth > 0)
			{
				Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { borderWidth });
				PdfTokenWriter.WriteText(appearanceStream.InternalStream, "w\n");
			}

			// This is the standard factor for placing the control points of a cubic Bézier that
			// approximates a quarter ellipse.
			double magic = 0.552299976348877;
			double wX = width / 2;
			double hX = height / 2;
			// The radii are shrunk by half the border width plus one unit so the stroke stays
			// inside the box. With width 100 and border 2, the center is at 50, the radius is
			// (100-2)/2-1 = 48 and the right edge is at 98.
			double widthPadding = (width - borderWidth) / 2 - 1;
			double heightPadding = (height - borderWidth) / 2 - 1;

			// The path starts at the rightmost point and runs counter-clockwise through the top,
			// left and bottom points back to the start.
			Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { wX + widthPadding, hX });
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, "m\n");

			Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { wX + widthPadding, hX + (heightPadding * magic), wX + (widthPadding * magic), hX + heightPadding, wX, hX + heightPadding });
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, "c\n");

			Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { wX - (widthPadding * magic), hX + heightPadding, wX - widthPadding, hX + (heightPadding * magic), wX - widthPadding, hX });
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, "c\n");

			Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { wX - (widthPadding), hX - (heightPadding * magic), wX - (widthPadding * magic), hX - heightPadding, wX, hX - heightPadding });
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, "c\n");

			Pcl.PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new[] { wX + (widthPadding * magic), hX - heightPadding, wX + widthPadding, hX - (heightPadding * magic), wX + widthPadding, hX });
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, "c\n");

			// The paint operator ends the path. With no border and no interior color an empty line
			// is written, so nothing is drawn.
			PdfTokenWriter.WriteText(appearanceStream.InternalStream, commands[paintOperatorIndex] + "\n");
			// The content is compressed with Flate, and the /Filter entry tells readers to decode
			// it.
			appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// Any earlier /AP dictionary is replaced as a whole, so only the normal appearance
			// survives a rebuild.
			PdfCosDictionary appearances = new PdfCosDictionary();
			appearances[PdfNames.N] = appearanceStream;
			base.AnnotationDictionary[PdfNames.AP] = appearances;

			base.appearance = new PdfAnnotationAppearance(appearanceStream);
		}
	}
}
