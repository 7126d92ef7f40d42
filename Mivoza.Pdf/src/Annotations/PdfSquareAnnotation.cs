/*
 * Draws a square markup annotation as a rectangle inside a generated appearance stream. The
 * interior colour (/IC), border colour (/C) and border width (/BS /W) are read from and written to
 * the annotation dictionary. Their setters, and the StandardRectangle setter, call
 * BuildNormalAppearance, which rebuilds the form XObject from the current values. The appearance
 * depends on these entries, so a value written straight to the dictionary does not show until
 * BuildNormalAppearance runs again.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents the squre annotation.
	/// </summary>
	public class PdfSquareAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSquareAnnotation"/> class.
		/// </summary>
		public PdfSquareAnnotation() 
			: base()
		{
			this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Square;
			// A new annotation starts as a 1 by 1 rectangle at the origin with a three-component
			// border colour of (1, 0, 0).
			this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[]{ 0, 0, 1, 1 });
			this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[]{ 1, 0, 0});
            this.annotationType = PdfAnnotationType.Square;
			this.BuildNormalAppearance();
		}

		internal PdfSquareAnnotation(PdfCosDictionary dictionary)
			:base(dictionary)
		{
          // The loaded dictionary's /AP is kept as it is, because this constructor does not call
          // BuildNormalAppearance.
          this.annotationType = PdfAnnotationType.Square;
		}		

		/// <summary>
		/// Gets or sets the inside color of the square .
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified color space is invalid.</exception>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;
				
				PdfCosArray ic = this.AnnotationDictionary[PdfNames.IC] as PdfCosArray;
				if (ic != null)
				{
					double[] icc = ic.ToDoubleArray();
					switch (icc.Length)
					{
						case 1:
							color = new PdfGrayColor(icc[0]);
							break;
						case 3:
							// Each component is scaled from 0..1 to a byte and rounded by adding
							// 0.5 before the cast truncates; for example, 0.5 gives 128.
							color = new PdfRgbColor((byte) (255 * icc[0] + 0.5), (byte) (255 * icc[1] + 0.5), (byte) (255 * icc[2] + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(icc[0], icc[1], icc[2], icc[3]);							
							break;
						default:
							break;
					}	
				}	
		 
				return color;
			}	

			set 
			{
				// When the new value compares equal to the current one, neither the dictionary nor
				// the appearance is touched.
				if (this.InteriorColor != value)
				{			
					if (value != null)
					{
						if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
							(value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
							(value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
						{
							throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
						}	
            
						double[] icc = value.ComponentValues;                    
						this.AnnotationDictionary[PdfNames.IC] = new PdfCosArray(icc);
					}	
					else
					{
						// Removing /IC makes the getter return null, so the rebuilt appearance has
						// no fill.
						this.AnnotationDictionary[PdfNames.IC] = null;
					}	

					this.BuildNormalAppearance();
				}	
			}	
		}	

		/// <summary>
		/// Gets or sets the border color of the square.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified color space is invalid.</exception>			
		public PdfColor BorderColor
		{
			get
			{
				PdfColor color = null;
				
				PdfCosArray bc = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;
				if (bc != null)
				{
					double[] bcc = bc.ToDoubleArray();
					switch (bcc.Length)
					{
						case 1:
							color = new PdfGrayColor(bcc[0]);
							break;
						case 3:
							color = new PdfRgbColor((byte) (255 * bcc[0] + 0.5), (byte) (255 * bcc[1] + 0.5), (byte) (255 * bcc[2] + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(bcc[0], bcc[1], bcc[2], bcc[3]);							
							break;
						default:
							break;
					}	
				}	
		 
				return color;
			}	

			set 
			{    
				if (value != null)
				{
					if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
						(value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
						(value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
					{
						throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
					}	

					double[] bc = value.ComponentValues;                    
					this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(bc);
				}	
				else
				{
					// A null border colour removes /C, and BuildNormalAppearance then draws no stroke.
					this.AnnotationDictionary[PdfNames.C] = null;
				}	

				this.BuildNormalAppearance();
			}	
		}	

		/// <summary>
		/// Gets or sets the border line width.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The border value is less than zero.</exception>		
		public double BorderWidth
		{
			get
			{				
				double width = 1;                
				// When /BS or its /W entry is missing, the width defaults to 1.
				PdfCosDictionary border = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;                
				if (border != null)
				{                    
					width = border.GetNumberValue("/W", 1);
				}	
				
				return width;
			}
			set 
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}	

                // Setting the current width again skips the appearance rebuild.
                if (this.BorderWidth != value)
				{
					PdfCosDictionary border = this.AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;					
					if (border == null)
					{
						border = new PdfCosDictionary();
						this.AnnotationDictionary[PdfNames.BS] = border;	
						// A newly created border style dictionary gets the style name /S before
						// its width is set.
						border[PdfNames.S] = PdfNames.S;
					}	
                       
					border[PdfNames.W] = new PdfCosNumber(value);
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
				base.StandardRectangle = value;
				// Changing the rectangle redraws the appearance so the bounding box and the drawn
				// rectangle match the new size.
				this.BuildNormalAppearance();
			}	
		}

		internal override void BuildNormalAppearance()
		{
			PdfCosStream content = new PdfCosStream();
            content[PdfNames.Type] = PdfNames.XObject;
            content[PdfNames.Subtype] = PdfNames.Form;
			content[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string op = "";						
			// Only an opacity in the range [0, 1) adds an ExtGState named /Opacity, with the same
			// value for CA and ca, and writes a gs operator at the start of the content.
			if ((this.Opacity < 1) && (this.Opacity >= 0))
			{
				PdfCosDictionaryContainer opacityMap = new PdfCosDictionaryContainer();
				opacityMap[PdfNames.Type] = PdfNames.ExtGState;
				opacityMap[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				opacityMap[PdfNames.ca] = new PdfCosNumber(this.Opacity);
									
				PdfCosDictionary extGState = new PdfCosDictionary();
				extGState["/Opacity"] = opacityMap;				
				resources[PdfNames.ExtGState] = extGState;
				op = "/Opacity gs\r\n";
			}	

			content[PdfNames.Resources] = resources;			

			PdfStandardRectangle rect = this.StandardRectangle;

			double width = rect.Width;
			double height = rect.Height;
			int rotateAngle = this.Rotation;

			// For quarter-turn rotations, width and height are swapped so the box fits the rotated
			// content. The rotation matrix built from this box then maps it back onto the
			// annotation rectangle.
			if ((rotateAngle == 90) || 
				(rotateAngle == -90) ||
				(rotateAngle == 270) ||
				(rotateAngle == -270))
			{
				width = rect.Height;
				height = rect.Width;
			}	

			double[] bbox = new double[]{0, 0, width, height};
			content[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] matrix = ContentOperatorWriter.BuildPageRotationMatrix(bbox, rotateAngle);
			content[PdfNames.Matrix] = new PdfCosArray(matrix);

            content.InternalStream = new PdfBlockStream();
			PdfTokenWriter.WriteText(content.InternalStream, op);			
			double lw = this.BorderWidth;

			// The index chooses the painting operator: 0 paints nothing, 1 fills (f), 2 strokes
			// (S) and 3 fills and strokes (B). For example, a border colour with a width above
			// zero gives 2, and an interior colour adds 1, giving B.
			string[] ops = new string[]{"", "f", "S", "B"};
			int fillOp = 0;

			// A border colour with zero width is not written and does not request a stroke.
			if (this.BorderColor != null && lw > 0)
			{
				int offset = this.BorderColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(content.InternalStream, doubleBuffer, 0, offset, true);
				fillOp = 2;
			}	

			if (this.InteriorColor != null)
			{
				int componentCount = this.InteriorColor.GetComponents(doubleBuffer, 0);
				PdfTokenWriter.WriteDeviceColor(content.InternalStream, doubleBuffer, 0, componentCount, false);
				fillOp += 1;
			}	

			if (lw > 0)
			{
				// With a zero width no w operator is written, and the rectangle below covers the
				// whole box.
				PdfTokenWriter.WriteNumbers(content.InternalStream, new double[]{lw});
				PdfTokenWriter.WriteText(content.InternalStream, "w\n");
			}	

			// The rectangle is inset by half the line width so the stroke stays inside the
			// bounding box. For example, with a width of 100 and lw 2 it is drawn from 1,1 with
			// size 98, and the stroke covers 0 to 100.
			PdfTokenWriter.WriteNumbers(content.InternalStream, new double[]{lw/2, lw/2, width - lw, height - lw});
			PdfTokenWriter.WriteText(content.InternalStream, "re\n");
			PdfTokenWriter.WriteText(content.InternalStream, ops[fillOp] + "\n");
            // The stream is compressed only after every operator has been written, and /Filter is
            // set to match.
            content.InternalStream = StreamFilters.FlateEncode(content.InternalStream);
            content[PdfNames.Filter] = PdfNames.FlateDecode;            				
						
			PdfCosDictionary ap = new PdfCosDictionary();
			ap[PdfNames.N] = content;
			// The whole /AP entry is replaced with one that holds only the normal appearance, and
			// the cached appearance object is updated to the same stream.
			this.AnnotationDictionary[PdfNames.AP] = ap;
			this.appearance = new PdfAnnotationAppearance(content);
		}	
	}	
}
