/*
 * Gathers every image a PDF content stream draws, with its placement and resolution, by tracking
 * the graphics state as operators are parsed. Save and restore push and pop copies of the state,
 * and matrix concatenation changes the current transform, so each image's unit square can be
 * mapped to its corners on the page. Image XObjects and inline images are recorded in Images,
 * while form XObjects are parsed by a nested collector whose results are appended. The caller sets
 * DecodeImages and the parsing context before parsing, and reads Images afterwards.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Pcl
{
	internal class VisualImageCollector: PdfContentParser
	{
		/// <summary>
		/// When true, XObject images are fully decoded; when false, only size, bit depth, color
		/// space and mask flag are read from the stream dictionary.
		/// </summary>
		private bool decodeImages;
		private List<PdfVisualImage> images;
		/// <summary>
		/// Form streams already entered on the path to the content being parsed; null at the top
		/// level.
		/// </summary>
		private List<object> formChain;

		internal VisualImageCollector()
		{
			this.images = new List<PdfVisualImage>();
		}

		internal VisualImageCollector(PdfGraphicsState state) : base(state)
		{
			this.images = new List<PdfVisualImage>();
		}

		internal bool DecodeImages
		{
			get
			{
				return this.decodeImages;
			}
			set
			{
				this.decodeImages = value;
			}
		}

		internal List<PdfVisualImage> Images
		{
			get
			{
				return this.images;
			}
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				var pdfGraphicsState = this.graphicsState.Peek();
				this.graphicsState.Push(new PdfGraphicsState(pdfGraphicsState));
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				this.graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// Operands are read from indices 1 through 6, so index 0 is not used here.
				var pdfMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				var pdfGraphicsState = this.graphicsState.Peek();
				// Changes the top state in place, so the new transform lasts until the matching
				// restore pops it.
				pdfGraphicsState.CTM.Multiply(pdfMatrix);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				var name = objectOperands[0] as PdfCosName;
				var stream = this.FindXObjectInResources(this.context as PdfCosDictionary, name);
				if (stream != null)
				{
					var pdfGraphicsState = this.graphicsState.Peek();
					// A missing subtype yields an empty string, which matches neither branch, so
					// the XObject is ignored.
					var text = stream.GetStringValue("/Subtype", "");
					if (text == "/Image")
					{
						PdfVisualImage imageContext = null;
						if (this.decodeImages)
						{
							imageContext = PdfImageDecoder.Decode(stream, false, true, null);
						}
						else
						{
							imageContext = new PdfVisualImage();
							imageContext.BitsPerComponent = stream.GetIntValue(PdfNames.BitsPerComponent, 0);
							var cosObject = stream[PdfNames.ColorSpace];
							if (cosObject != null)
							{
								imageContext.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosObject);
							}
							imageContext.IsImageMask = stream.GetKeyValueAsBool(PdfNames.ImageMask, false);
							imageContext.CosStream = stream;
						}
						// The image is identified by its resource name, which is why inline images
						// later get a null ID.
						imageContext.ImageID = name.Value;
						// Images are painted into the unit square of user space, so transforming
						// its four corners by the current matrix gives where the image lands.
						var points = new[]
                        {
                            new PdfPoint(0, 0),
                            new PdfPoint(1, 0),
                            new PdfPoint(1, 1),
                            new PdfPoint(0, 1)
                        };
						pdfGraphicsState.CTM.TransformPoints(points);
						imageContext.ImageCorners = points;
						imageContext.Width = stream.GetIntValue("/Width", 0);
						imageContext.Height = stream.GetIntValue("/Height", 0);
						if (imageContext.DisplayWidth != 0d)
						{
							// Pixels per inch, with 72 units per inch: a 300-pixel-wide image
							// shown 72 units wide gives 300. A zero display size leaves the value
							// unset.
							imageContext.DpiX = imageContext.Width * 72 / imageContext.DisplayWidth;
						}
						if (imageContext.DisplayHeight != 0d)
						{
							imageContext.DpiY = imageContext.Height * 72 / imageContext.DisplayHeight;
						}
						this.images.Add(imageContext);
						return;
					}
					else if (text == "/Form")
					{
						// A form that is already among its own ancestors is skipped, which stops
						// endless recursion on self-referencing forms.
						if (this.formChain != null && this.formChain.Contains(stream))
						{
							return;
						}
						// Each nested call gets its own copy, so sibling forms never see each
						// other, only their ancestors.
						var chain = this.formChain != null ? new List<object>(this.formChain) : new List<object>();
						chain.Add(stream);
						var pdfCosArray = stream[PdfNames.Matrix] as PdfCosArray;
						if (pdfCosArray != null)
						{
							var pdfMatrix = new PdfMatrix(pdfCosArray.ToDoubleArray());
							// The form's matrix is applied to a copy, so the caller's current
							// state keeps its transform.
							pdfGraphicsState = new PdfGraphicsState(pdfGraphicsState);
							pdfGraphicsState.CTM.Multiply(pdfMatrix);
						}
						var formCollector = new VisualImageCollector(pdfGraphicsState);
						// The form is linked to the calling context only while it is parsed; the
						// link is set back to null right after.
						stream[PdfNames.Parent] = this.context as PdfCosDictionary;
						formCollector.Context = stream;
						formCollector.DecodeImages = this.decodeImages;
						formCollector.formChain = chain;
						formCollector.ParseContent(stream.DecodedStream, false, true);
						stream[PdfNames.Parent] = null;
						for (var i = 0; i < formCollector.Images.Count; i++)
						{
							this.images.Add(formCollector.Images[i]);
						}
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is read from the start of the work buffer.
				var pdfCosDictionary = this.objectParser.ParseDictionary(this.workBuffer, 0L, 0);
				var element = new PdfVisualImage
				{
					ImageID = null
				};
				var points = new[]
                {
                    new PdfPoint(0, 0),
                    new PdfPoint(1, 0),
                    new PdfPoint(1, 1),
                    new PdfPoint(0, 1)
                };
				this.graphicsState.Peek().CTM.TransformPoints(points);
				element.ImageCorners = points;
				element.Width = pdfCosDictionary.GetIntValue("/Width", 0);
				// Inline images may use abbreviated keys such as W, H, CS and BPC, which are tried
				// only when the full key is missing or zero.
				if (element.Width == 0)
				{
					element.Width = pdfCosDictionary.GetIntValue("/W", 0);
				}
				element.Height = pdfCosDictionary.GetIntValue("/Height", 0);
				if (element.Height == 0)
				{
					element.Height = pdfCosDictionary.GetIntValue("/H", 0);
				}
				if (element.DisplayWidth != 0d)
				{
					element.DpiX = element.Width * 72 / element.DisplayWidth;
				}
				if (element.DisplayHeight != 0d)
				{
					element.DpiY = element.Height * 72 / element.DisplayHeight;
				}
				// HandleInlineImage skips the separator after the dictionary.
				var contentStreamContainer = HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), pdfCosDictionary, this.decodeImages);
				// When no container is returned, color space and bit depth come straight from the
				// dictionary instead.
				if (contentStreamContainer != null)
				{
					element.ImageStream = contentStreamContainer.ImageStream;
					element.ColorSpace = contentStreamContainer.ColorSpace;
					element.BitsPerComponent = contentStreamContainer.BitsPerComponent;
				}
				else
				{
					var cosObject = pdfCosDictionary[PdfNames.ColorSpace];
					if (cosObject == null)
					{
						cosObject = pdfCosDictionary["/CS"];
					}
					if (cosObject != null)
					{
						element.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosObject);
					}
					element.BitsPerComponent = pdfCosDictionary.GetIntValue(PdfNames.BitsPerComponent, 0);
					if (element.BitsPerComponent == 0)
					{
						element.BitsPerComponent = pdfCosDictionary.GetIntValue("/BPC", 0);
					}
				}
				this.images.Add(element);
			}
		}
	}
}
