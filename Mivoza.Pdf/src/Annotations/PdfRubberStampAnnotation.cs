/*
 * Builds and maintains a rubber stamp annotation whose look is drawn from its stamp name, color,
 * opacity, rectangle and rotation. The public constructor seeds a red "Draft" stamp on a unit
 * rectangle without drawing anything. After that, setting Color or StandardRectangle always
 * redraws the appearance, and setting StampName or Opacity redraws it only for predefined names.
 * BuildNormalAppearance renders the upper-cased name into a small text form, then wraps it in a
 * form stream with a rounded border, and stores that stream as the /N entry of /AP.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents a "Rubber Stamp" PDF annotation.
	/// </summary>
	public class PdfRubberStampAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Initializes a new instance of the PdfRubberStampAnnotation class.
		/// </summary>
		public PdfRubberStampAnnotation()
		{
			// Only the dictionary is filled here; no /AP exists until a property setter triggers
			// BuildNormalAppearance.
			AnnotationDictionary[PdfNames.Subtype] = PdfNames.Stamp;
			AnnotationDictionary[PdfNames.Name] = PdfNames.Draft;
			AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });

			annotationType = PdfAnnotationType.RubberStamp;
		}

		/// <summary>
		/// Wraps an existing dictionary as it stands; nothing is redrawn on load.
		/// </summary>
		internal PdfRubberStampAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			annotationType = PdfAnnotationType.RubberStamp;
		}

		internal override void BuildNormalAppearance()
		{
			// A missing name falls back to a single space, and the text is upper-cased, so "Draft"
			// is drawn as "DRAFT".
			string stampText = (StampName ?? " ").ToUpper();

			PdfStandardFont standardFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
			// The text form is exactly as wide as the text at 10pt Helvetica Bold and as tall as
			// the font size, and the string is centred in it.
			PdfFormXObject textForm = new PdfFormXObject(standardFont.GetTextWidth(stampText), standardFont.Size);
			PdfStringAppearanceOptions appearanceOptions = new PdfStringAppearanceOptions()
			{
				Font = standardFont,
				Brush = new PdfBrush(Color)
			};

			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions()
			{
				X = textForm.Width / 2,
				Y = textForm.Height / 2,
				HorizontalAlign = PdfStringHorizontalAlign.Center,
				VerticalAlign = PdfStringVerticalAlign.Middle
			};

			textForm.Graphics.DrawString(stampText, appearanceOptions, layoutOptions);
			textForm.Graphics.CompressAndClose();

			PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosDictionary xObjects = new PdfCosDictionary();
			xObjects["/StampText"] = textForm.ContentStreamContainer;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			var resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;
			resources[PdfNames.XObject] = xObjects;

			string opacityCommand = "";

			// Only opacities in [0, 1) add an /Opacity graphics state and a "gs" operator; 1 or
			// anything out of range leaves the stream without one.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
				extGState[PdfNames.Type] = PdfNames.ExtGState;
				extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
				extGState[PdfNames.ca] = new PdfCosNumber(Opacity);
				var extGStates = new PdfCosDictionary();
				extGStates["/Opacity"] = extGState;

				resources[PdfNames.ExtGState] = extGStates;
				opacityCommand = "/Opacity gs\r\n";
			}

			appearanceStream[PdfNames.Resources] = resources;
			appearanceStream.InternalStream = new PdfBlockStream();

			PdfTokenWriter.WriteText(appearanceStream.InternalStream, opacityCommand);
			double[] rectangle = StandardRectangle.ToRectangleArray();

			// The box is the rectangle's size with its origin at zero, e.g. Rect [10 20 110 60]
			// gives [0 0 100 40], and Abs keeps it positive for reversed corners.
			double[] boundingBox = new double[] { 0, 0, Math.Abs(rectangle[2] - rectangle[0]), Math.Abs(rectangle[3] - rectangle[1]) };

			// For quarter turns, width and height trade places, so the example above becomes [0 0
			// 40 100].
			if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
			{
				double temp = boundingBox[2];
				boundingBox[2] = boundingBox[3];
				boundingBox[3] = temp;
			}

			appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

			double[] matrix = ContentOperatorWriter.BuildPageRotationMatrix(boundingBox, Rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			// With no color, the stream keeps only the optional opacity command, with no border or
			// text, and is left uncompressed without a /Filter.
			if (Color != null)
			{
				// Components are written into doubleBuffer, and the returned channel count tells
				// the color writers how many to read.
				int channels = Color.GetComponents(doubleBuffer, 0);
				ContentOperatorWriter.SetStrokeColorSpace(appearanceStream.InternalStream, Color.ColorSpace.FamilyName);
				ContentOperatorWriter.SetStrokeColor(appearanceStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, channels);
				ContentOperatorWriter.SetFillColorSpace(appearanceStream.InternalStream, Color.ColorSpace.FamilyName);
				ContentOperatorWriter.SetFillColor(appearanceStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, channels);
				ContentOperatorWriter.SetLineWidth(appearanceStream.InternalStream, 1);
				// The border is inset 1 unit on each side, with corner radii of 5.
				ContentOperatorWriter.DrawRoundedRectangleYCurves(appearanceStream.InternalStream, 1, 1, boundingBox[2] - 2, boundingBox[3] - 2, 5, 5, 0);
				ContentOperatorWriter.StrokePath(appearanceStream.InternalStream);
				ContentOperatorWriter.ConcatMatrix(appearanceStream.InternalStream, 1, 0, 0, -1, 0, 10);
				// The scale ratios are (box width − 8) / text width and box height / text height,
				// e.g. box 100×40 with text form 46×10 gives 2 and 4.
				ContentOperatorWriter.DrawXObject(appearanceStream.InternalStream, "/StampText", 4, 0, textForm.Width, textForm.Height, 0, (boundingBox[2] - 8) / textForm.Width, boundingBox[3] / textForm.Height, 1, 1);
				// Compression runs last, after all operators are written to the block stream.
				appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);
				appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
			}

			PdfCosDictionary apDictionary = new PdfCosDictionary();
			apDictionary[PdfNames.N] = appearanceStream;
			AnnotationDictionary[PdfNames.AP] = apDictionary;
			appearance = new PdfAnnotationAppearance(appearanceStream);
		}

		/// <summary>
		/// Gets or sets the name of the rubber stamp annotation.
		/// </summary>
		public string StampName
		{
			get
			{
				// The stored name keeps its leading slash, which Substring removes; a missing
				// /Name defaults to "/".
				string name = AnnotationDictionary.GetStringValue("/Name", "/").Substring(1);
				return PdfSyntaxHelper.UnescapeName(name);
			}
			set
			{
				if (value == null || value == "")
				{
					throw new ArgumentNullException("StampName cannot be null or empty.");
				}

				// Assigning the current name does nothing.
				if (value != StampName)
				{
					// Predefined names are stored unescaped and redrawn; custom names are escaped
					// and keep the existing appearance.
					if (PdfRubberStampAnnotationName.IsPredefinedName(value))
					{
						AnnotationDictionary[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);
						BuildNormalAppearance();
					}
					else
					{
						AnnotationDictionary[PdfNames.Name] = PdfNames.GetMatchingName("/" + PdfSyntaxHelper.EscapeName(value));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation opacity.
		/// </summary>
		public override double Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				// Only a real change stores the value; the redraw happens only when the current
				// name is predefined.
				if (Opacity != value)
				{
					base.Opacity = value;

					if (PdfRubberStampAnnotationName.IsPredefinedName(StampName))
					{
						BuildNormalAppearance();
					}
				}
			}
		}

		/// <summary>
		/// Represents the color of the rubber stamp.
		/// </summary>
		public PdfColor Color
		{
			get
			{
				PdfColor result = null;
				var colorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					double[] components = colorArray.ToDoubleArray();

					// The component count chooses the color type: 1 is gray, 3 is RGB with each
					// channel rounded to a byte (0.5 becomes 128), and 4 is CMYK; any other count,
					// or a missing /C, yields null.
					switch (components.Length)
					{
						case 1:
							result = new PdfGrayColor(components[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					// Only Gray, RGB and CMYK are accepted, which matches the three cases the
					// getter can read back.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("Color", "Color must be Gray, RGB or CMYK.");
					}

					double[] args = value.ComponentValues;
					AnnotationDictionary[PdfNames.C] = new PdfCosArray(args);
				}
				else
				{
					AnnotationDictionary[PdfNames.C] = null;
				}

				// The appearance is redrawn even when the value is null or unchanged.
				BuildNormalAppearance();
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
				// The new rectangle is stored before the redraw, because the bounding box is read
				// from it.
				base.StandardRectangle = value;
				BuildNormalAppearance();
			}
		}
	}
}
