/*
 * Walks a PDF content stream operator by operator and turns the painting operators into a flat
 * list of visual objects: paths, images, shadings, text fragments and, optionally, form XObject
 * groups. HandleOperator is called once per operator by the base parser and keeps a stack of
 * graphics states. Path construction operators only queue items in pathItems; the next paint, clip
 * or end-path operator transforms them by the CTM and emits a path object. Form XObjects are
 * parsed by a child collector that shares the context and the openForms list, so nested forms
 * cannot recurse into themselves. Each emitted object takes its own CTM, alpha values, ExtGState
 * name and clipping path from the state in force when it was drawn.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Collects visual objects while the base PdfContentParser drives parsing; results are read
	/// through VisualObjects once ParseContent has finished.
	/// </summary>
	internal class VisualObjectCollector : PdfContentParser
	{
		/// <summary>
		/// Starts from a fresh PdfGraphicsState, for top-level page content where no outer state
		/// exists.
		/// </summary>
		internal VisualObjectCollector()
			: this(new PdfGraphicsState())
		{
		}

		/// <summary>
		/// The given state seeds the base parser's state stack; nested form parsing passes the
		/// outer state here so drawing inherits the caller's CTM and colours.
		/// </summary>
		internal VisualObjectCollector(PdfGraphicsState state)
			: base(state)
		{
			visualObjects = new List<PdfVisualObject>();
			// The text parser is built on the same state object, and each text operator later
			// resets it to whatever state is current on the stack.
			textParser = new StyledTextExtractionParser(state);
			pathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Dispatches one operator, with its numeric operands and its object operands. Operators
		/// not listed here are ignored, and unknown operands are not checked: missing operands
		/// cause index or null failures in the branches that read them.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// The context is re-read on every call because form handling swaps its PublishSymbol
			// while a child collector runs.
			var currentContext = context as DialogResolver;
			textParser.Context = currentContext;

			// The top of the stack is peeked before the operator is applied, so every branch below
			// changes or reads the state that is active at this point.
			var currentGraphicsState = graphicsState.Peek();
			// A save pushes a new state built from the current one, and a restore pops it, which
			// discards every change made since the matching save, including the clipping path set
			// by ClipPath.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
				graphicsState.Push(new PdfGraphicsState(currentGraphicsState));
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
				graphicsState.Pop();
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// The ExtGState name is stored even when no matching dictionary is found, so
				// emitted objects still carry the name that was asked for.
				var nameOperand = objectOperands[0] as PdfCosName;
				currentGraphicsState.SortEditor = nameOperand.Value;

				// Values found in the dictionary override the fill alpha and stroke alpha; keys
				// that are absent keep the state's current values as defaults.
				PdfCosDictionary dict = base.FindExtGStateInResources((context as DialogResolver).PublishSymbol, nameOperand);
				if (dict != null)
				{
					currentGraphicsState.FillAlpha = dict.GetKeyValueAsNumber(PdfNames.ca, currentGraphicsState.FillAlpha);
					currentGraphicsState.StrokeAlpha = dict.GetKeyValueAsNumber(PdfNames.CA, currentGraphicsState.StrokeAlpha);

					// Any failure while reading or parsing the blend mode is swallowed, and the
					// previous BlendMode stays in place.
					try
					{
						// The name keeps its leading slash, so Substring(1) strips it before a
						// case-insensitive enum lookup; for example "/Multiply" becomes
						// "Multiply".
						string BM = dict.GetKeyValueAsString(PdfNames.BM, "/Normal");
						currentGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), BM.Substring(1), true);
					}
					catch
					{

					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				HandleConcatenateMatrix(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
				HandleSetLineWidth(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineCap)
				HandleSetLineCap(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
				HandleSetLineJoin(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
				HandleSetLineDashPattern(currentGraphicsState, doubleOperands, objectOperands);
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// Points are queued untransformed, in user space; the CTM is applied only when a
				// paint or clip operator consumes the queue.
				PdfPathItem item;
				item = new PdfPathItem(op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
				// Coordinates are taken from doubleOperands at positions 1 and 2; the curve and
				// rectangle branches read from position 1 onward in the same way.
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				PdfPathItem item;
				item = new PdfPathItem(PdfPathItemType.CCurveTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), 
					new PdfPoint(doubleOperands[3], doubleOperands[4]), 
					new PdfPoint(doubleOperands[5], doubleOperands[6]) };
				pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				PdfPathItem item;
				item = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), 
					new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				// A rectangle is stored as two corner points, origin and origin plus size; for
				// example operands 10 20 30 40 give (10,20) and (40,60).
				PdfPathItem item;
				item = new PdfPathItem(PdfPathItemType.Rectangle);
				item.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), 
					new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
				pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				// A close adds a marker item with no points; TransformPathItems skips items whose
				// Points are null.
				PdfPathItem item;
				item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				pathItems.Add(item);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
				StrokePath(currentGraphicsState);
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// The close-and-stroke operator appends a close marker and then strokes, so the
				// stroked outline includes the closing segment.
				PdfPathItem item;
				item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				pathItems.Add(item);
				StrokePath(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero
				|| op == PdfContentStreamOperatorType.FillNonZero2
				|| op == PdfContentStreamOperatorType.FillOddEven)
				FillPath(currentGraphicsState, op);
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke
				|| op == PdfContentStreamOperatorType.FillEvenOddStroke)
				FillStrokePath(currentGraphicsState, op);
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke
				|| op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				PdfPathItem item;
				item = new PdfPathItem(PdfPathItemType.CloseSubpath);
				pathItems.Add(item);
				FillStrokePath(currentGraphicsState, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
				EndPath(currentGraphicsState);
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
				ClipPath(currentGraphicsState, op);
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// The name is resolved against the resources of the current PublishSymbol, which
				// is the page or, inside a nested form, the form stream itself.
				var imageOperand = objectOperands[0] as PdfCosName;
				PdfCosStream xobject = FindXObjectInResources(currentContext.PublishSymbol, imageOperand);

				if (xobject != null)
				{
					string subtype = xobject.GetStringValue("/Subtype", string.Empty);

					// Subtypes other than Image and Form are ignored.
					if (subtype == "/Image")
					{
						// Pixel data is decoded only when IncreaseEmulator is set; otherwise an
						// empty image object carries the geometry and metadata alone.
						PdfVisualImage image = currentContext.IncreaseEmulator ? PdfImageDecoder.Decode(xobject, false, true, null) : new PdfVisualImage();

						image.ImageID = imageOperand.Value;

						// Images occupy the unit square in user space, so mapping its four corners
						// through the CTM gives where the image lands on the page.
						PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), 
							new PdfPoint(1, 0), 
							new PdfPoint(1, 1), 
							new PdfPoint(0, 1) };

						currentGraphicsState.CTM.TransformPoints(corners);

						image.ImageCorners = corners;
						image.Width = (int)xobject.GetIntValue(PdfNames.Width, 0);
						image.Height = (int)xobject.GetIntValue(PdfNames.Height, 0);

						// DPI is pixel count times 72 divided by the displayed size; for example
						// 300 pixels shown 144 units wide gives 300*72/144 = 150. A zero display
						// size leaves the DPI unset so there is no division by zero.
						if (image.DisplayWidth != 0)
							image.DpiX = image.Width * 72 / image.DisplayWidth;
						if (image.DisplayHeight != 0)
							image.DpiY = image.Height * 72 / image.DisplayHeight;

						image.BitsPerComponent = (int)xobject.GetIntValue(PdfNames.BitsPerComponent, 0);

						// A ColorSpace entry is converted only when present; image masks and
						// similar images without one keep the default.
						if (xobject[PdfNames.ColorSpace] != null)
							image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xobject[PdfNames.ColorSpace]);

						// Each visual object gets its own PdfMatrix built from the CTM, so later
						// CTM changes do not move objects that were already collected.
						PdfImageVisualObject imageObject = new PdfImageVisualObject(image);
						imageObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
						imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
						imageObject.GraphicsState.ClippingPath = currentGraphicsState.CleanMenuItem;
						imageObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
						imageObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
						imageObject.GraphicsState.ExtGStateName = currentGraphicsState.SortEditor;

						visualObjects.Add(imageObject);
					}
					else if (subtype == "/Form" && !IsFormOpen(xobject))
					{
						// When the form has a Matrix, it is multiplied onto a new state built from
						// the current one; that state seeds the child collector and also supplies
						// the CTM stored on the form object below.
						var matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;
						if (matrixArray != null)
						{
							var matrix = new PdfMatrix(matrixArray.ToDoubleArray());
							currentGraphicsState = new PdfGraphicsState(currentGraphicsState);
							currentGraphicsState.CTM.Multiply(matrix);
						}

						// The child collector parses the form's stream into its own list; the
						// caller decides below whether to wrap those objects in a group or merge
						// them flat.
						var contentPageConvertor = new VisualObjectCollector(currentGraphicsState);
						xobject[PdfNames.Parent] = currentContext.PublishSymbol;

						// The context's PublishSymbol is pointed at the form during its parse so
						// that resource lookups resolve against the form, then it is restored
						// afterwards.
						var cachedPage = currentContext.PublishSymbol;
						currentContext.PublishSymbol = xobject;
						contentPageConvertor.Context = currentContext;
						// The child shares this collector's openForms list, so forms opened at any
						// depth are seen by every IsFormOpen check.
						contentPageConvertor.openForms = openForms;
						// The form is marked open before its content is parsed, so a form that
						// draws itself, directly or through other forms, is skipped instead of
						// recursing.
						openForms.Add(xobject);
						try
						{
							contentPageConvertor.ParseContent(xobject.DecodedStream, true, true);
						}
						finally
						{
							// The form is removed in a finally block, so an exception during
							// parsing does not leave it marked open for later uses of the same
							// form.
							openForms.RemoveAt(openForms.Count - 1);
						}
						xobject[PdfNames.Parent] = null; //Free parent X-ref'ed object.
						currentContext.PublishSymbol = cachedPage;

						// With RemoveContext set, the form's objects are kept together in one
						// PdfFormXObjectVisualObject; otherwise they are appended straight into
						// this collector's list.
						if (currentContext.RemoveContext)
						{
							PdfPoint[] corners = null;

							double x1 = 0;
							double y1 = 0;
							double x2 = 0;
							double y2 = 0;

							// Without a BBox, corners stay null and width and height come out as
							// zero.
							PdfCosArray bboxArray = xobject[PdfNames.BBox] as PdfCosArray;
							if (bboxArray != null)
							{
								var bbox = bboxArray.ToDoubleArray();

								// The BBox corners may be given in either order, so min and max
								// normalise them; for example [100 50 0 0] gives x1=0, y1=0,
								// x2=100, y2=50, so width 100 and height 50.
								x1 = Math.Min(bbox[0], bbox[2]);
								y1 = Math.Min(bbox[1], bbox[3]);
								x2 = Math.Max(bbox[0], bbox[2]);
								y2 = Math.Max(bbox[1], bbox[3]);

								corners = new PdfPoint[] { new PdfPoint(x1, y1), 
							new PdfPoint(x2, y1), 
							new PdfPoint(x2, y2), 
							new PdfPoint(x1, y2) };

								currentGraphicsState.CTM.TransformPoints(corners);
							}

							// The child's objects are copied into a separate list before being
							// wrapped in the form's collection.
							List<PdfVisualObject> tempList = new List<PdfVisualObject>();
							for (int i = 0; i < contentPageConvertor.VisualObjects.Count; i++)
								tempList.Add(contentPageConvertor.VisualObjects[i]);

							PdfFormXObjectVisualObject formXObject = new PdfFormXObjectVisualObject();
							formXObject.FormXObjectID = imageOperand.Value;
							formXObject.VisualObjects = new PdfVisualObjectCollection(tempList);
							formXObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
							formXObject.GraphicsState = new PdfVisualObjectGraphicsState();
							formXObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
							formXObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
							formXObject.GraphicsState.ClippingPath = currentGraphicsState.CleanMenuItem;
							formXObject.GraphicsState.ExtGStateName = currentGraphicsState.SortEditor;
							// The corners are in page space, mapped through the CTM, while Width
							// and Height are measured in the form's own BBox space before any
							// transform.
							formXObject.FormXObjectCorners = corners;
							formXObject.Width = x2 - x1;
							formXObject.Height = y2 - y1;

							// A Group dictionary, when present, is kept as the form's transparency
							// group; without one TransparencyGroup is left unset.
							PdfCosDictionary groupDictionary = xobject[PdfNames.Group] as PdfCosDictionary;
							if (groupDictionary != null)
								formXObject.TransparencyGroup = PdfGroupXObject.CreateFromCosDictionary(groupDictionary);

							visualObjects.Add(formXObject);
						}
						else
						{
							// The flat merge keeps the child's drawing order, so objects from the
							// form sit between whatever this stream drew before and after it.
							for (int i = 0; i < contentPageConvertor.VisualObjects.Count; i++)
								visualObjects.Add(contentPageConvertor.VisualObjects[i]);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is taken from the base parser's workBuffer, which
				// holds the key-value pairs read after the begin-image operator.
				PdfCosDictionary imageDictionary = workBuffer.CloneNetwork(0, 0);
				PdfVisualImage inlineImage = new PdfVisualImage();

				// Inline images have no resource name, so ImageID stays null, unlike XObject
				// images, which use their operand name.
				inlineImage.ImageID = null;

				PdfPoint[] inlineCorners = new PdfPoint[] { new PdfPoint(0, 0), 
							new PdfPoint(1, 0), 
							new PdfPoint(1, 1), 
							new PdfPoint(0, 1) };

				currentGraphicsState.CTM.TransformPoints(inlineCorners);

				inlineImage.ImageCorners = inlineCorners;
				// Inline image dictionaries may use the abbreviated keys, so /W and /H are tried
				// when /Width or /Height give zero.
				inlineImage.Width = (int)imageDictionary.GetIntValue("/Width", 0);
				if (inlineImage.Width == 0)
					inlineImage.Width = (int)imageDictionary.GetIntValue("/W", 0);
				inlineImage.Height = (int)imageDictionary.GetIntValue("/Height", 0);
				if (inlineImage.Height == 0)
					inlineImage.Height = (int)imageDictionary.GetIntValue("/H", 0);

				if (inlineImage.DisplayWidth != 0)
					inlineImage.DpiX = inlineImage.Width * 72 / inlineImage.DisplayWidth;
				if (inlineImage.DisplayHeight != 0)
					inlineImage.DpiY = inlineImage.Height * 72 / inlineImage.DisplayHeight;

				// HandleInlineImage supplies the image data, colour space and bit depth; when it
				// returns null the image object keeps only its geometry and size.
				PdfVisualImage embeddedImage = HandleInlineImage(new PdfContentStreamContainer(currentContext.PublishSymbol as PdfCosDictionaryContainer), imageDictionary, currentContext.IncreaseEmulator);
				if (embeddedImage != null)
				{
					inlineImage.ImageStream = embeddedImage.ImageStream;
					inlineImage.ColorSpace = embeddedImage.ColorSpace;
					inlineImage.BitsPerComponent = embeddedImage.BitsPerComponent;
				}

				PdfImageVisualObject imageObject = new PdfImageVisualObject(inlineImage);
				imageObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
				imageObject.GraphicsState = new PdfVisualObjectGraphicsState();
				imageObject.GraphicsState.ClippingPath = currentGraphicsState.CleanMenuItem;
				imageObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
				imageObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
				imageObject.GraphicsState.ExtGStateName = currentGraphicsState.SortEditor;

				visualObjects.Add(imageObject);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
				HandleSetStrokeColorSpace(currentGraphicsState, currentContext.PublishSymbol, objectOperands[0] as PdfCosName);
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
				HandleSetFillColorSpace(currentGraphicsState, currentContext.PublishSymbol, objectOperands[0] as PdfCosName);
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);
				// For a Pattern colour space, the name operand replaces the stroke colour space
				// with a PdfPatternColorSpace whose FamilyName is the pattern name, and the name
				// is also recorded as StrokePatternColorID.
				if (objectOperands.Count > 0 && currentGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					var patternName = objectOperands[0] as PdfCosName;
					currentGraphicsState.StrokePatternColorID = patternName.Value;
					// SetPen and FillPath later ask this colour space for a PdfPatternColor;
					// non-pattern colour spaces take the numeric branch there.
					currentGraphicsState.StrokeColorSpace = new PdfPatternColorSpace(null);
					currentGraphicsState.StrokeColorSpace.FamilyName = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);
				if (objectOperands.Count > 0 && currentGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				{
					var patternName = objectOperands[0] as PdfCosName;
					currentGraphicsState.FillPatternColorID = patternName.Value;
					currentGraphicsState.FillColorSpace = new PdfPatternColorSpace(null);
					currentGraphicsState.FillColorSpace.FamilyName = patternName.Value;
				}
			}

			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
				HandleSetRgbStroke(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
				HandleSetRgbFill(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
				HandleSetCmykStroke(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
				HandleSetCmykFill(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
				HandleSetGrayStroke(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
				HandleSetGrayFill(currentGraphicsState, doubleOperands);

			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// The shading operator paints without a path, so it emits an object only when the
				// name operand exists and resolves in the current resources.
				if (objectOperands.Count > 0)
				{
					PdfCosName shadingOperand = objectOperands[0] as PdfCosName;
					var shadingDictionary = FindShadingInResources(currentContext.PublishSymbol, shadingOperand) as PdfCosDictionaryContainer;
					if (shadingDictionary != null)
					{
						var shading = PdfShading.FindVector(shadingDictionary);

						var shadingObject = new PdfShadingVisualObject();
						shadingObject.Shading = shading;
						shadingObject.ShadingID = shadingOperand.Value;
						shadingObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
						shadingObject.GraphicsState = new PdfVisualObjectGraphicsState();
						shadingObject.GraphicsState.ClippingPath = currentGraphicsState.CleanMenuItem;
						shadingObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
						shadingObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
						shadingObject.GraphicsState.ExtGStateName = currentGraphicsState.SortEditor;

						visualObjects.Add(shadingObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
				HandleBeginText(currentGraphicsState);
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				HandleSetTextMatrix(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				HandleMoveTextPosition(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				HandleMoveTextPositionSetLeading(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				HandleMoveStartNextTextLine(currentGraphicsState);
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				HandleSetCharacterSpacing(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				HandleSetWordSpacing(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				HandleSetTextHorizontalScaling(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
				HandleSetTextLeading(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
				HandleSetTextRendering(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextRise)
				HandleSetTextRise(currentGraphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Font changes are forwarded to the text parser after it has been pointed at the
				// current state, so the font selection lands on the state that is active on the
				// stack.
				textParser.ResetGraphicsState(currentGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText ||
				op == PdfContentStreamOperatorType.ShowText2 ||
				op == PdfContentStreamOperatorType.ShowText3 ||
				op == PdfContentStreamOperatorType.ShowText4)
			{
				// Text showing is delegated to the text parser, which collects Fragments; each
				// fragment becomes one text object carrying a copy of the CTM and text matrix
				// taken after the parser has run.
				textParser.ResetGraphicsState(currentGraphicsState);
				textParser.HandleOperator(op, doubleOperands, objectOperands);
				// All text settings are copied from the state at this moment, so a later change to
				// spacing, scaling or font does not alter text already collected.
				for (int i = 0; i < textParser.Fragments.Count; i++)
				{
					PdfTextVisualObject textObject = new PdfTextVisualObject(textParser.Fragments[i]);
					textObject.RenderingMode = currentGraphicsState.TextRenderingMode;
					textObject.CTM = new PdfMatrix(currentGraphicsState.CTM);
					textObject.TextMatrix = new PdfMatrix(currentGraphicsState.Tm);
					textObject.GraphicsState = new PdfVisualObjectGraphicsState();
					textObject.GraphicsState.ClippingPath = currentGraphicsState.CleanMenuItem;
					textObject.GraphicsState.FillAlpha = currentGraphicsState.FillAlpha;
					textObject.GraphicsState.StrokeAlpha = currentGraphicsState.StrokeAlpha;
					textObject.GraphicsState.ExtGStateName = currentGraphicsState.SortEditor;
					textObject.CharacterSpacing = currentGraphicsState.CharacterSpacing;
					textObject.WordSpacing = currentGraphicsState.WordSpacing;
					textObject.HorizontalScaling = currentGraphicsState.HorizontalScaling;
					textObject.TextLeading = currentGraphicsState.TextLeading;
					textObject.TextRise = currentGraphicsState.TextRise;
					textObject.FontDictionary = currentGraphicsState.FontDictionary;
					textObject.FontId = currentGraphicsState.FontDictionaryID;
					visualObjects.Add(textObject);
				}
				// Fragments are cleared after they are consumed, so the next show operator emits
				// only its own text.
				textParser.Fragments.Clear();
			}
		}

		/// <summary>
		/// Builds the stroke pen: a pattern stroke colour space gives a PdfPatternPen, any other
		/// gives a solid PdfPen; cap, join, dash pattern and phase are then copied from the state.
		/// </summary>
		private void SetPen(PdfGraphicsState state, PdfPathVisualObject pathObject)
		{
			if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
				pathObject.Pen = new PdfPatternPen(state.StrokeColorSpace.GetColor(state.StrokeColor) as PdfPatternColor, state.LineWidth);
			else
				pathObject.Pen = new PdfPen(state.StrokeColorSpace.GetColor(state.StrokeColor), state.LineWidth);
			pathObject.Pen.LineCap = state.LineCap;
			pathObject.Pen.LineJoin = state.LineJoin;
			pathObject.Pen.DashPattern = state.DashPattern;
			pathObject.Pen.DashOffset = state.DashPhase;
		}

		/// <summary>
		/// Returns new items with every point mapped from user space to page space by the current
		/// CTM; new PdfPathItem objects are made first so the points can be rewritten in the
		/// copies.
		/// </summary>
		private List<PdfPathItem> TransformPathItems(PdfGraphicsState state)
		{
			List<PdfPathItem> validList = new List<PdfPathItem>();

			for (int i = 0; i < pathItems.Count; i++)
			{
				// Items without points, such as close markers, are passed through without being
				// transformed.
				PdfPathItem item = new PdfPathItem(pathItems[i]);
				if (item.Points != null)
				{
					for (int j = 0; j < item.Points.Length; j++)
						item.Points[j] = state.CTM.TransformPoint(item.Points[j]);
				}
				validList.Add(item);
			}

			return validList;
		}

		/// <summary>
		/// Emits a stroked path from the queued items and then starts an empty queue, so the next
		/// path begins from nothing.
		/// </summary>
		private void StrokePath(PdfGraphicsState state)
		{
			List<PdfPathItem> items = TransformPathItems(state);

			PdfPathVisualObject pathObject = new PdfPathVisualObject();
			pathObject.PathItems = new PdfPathItemCollection(items);
			SetPen(state, pathObject);
			pathObject.CTM = new PdfMatrix(state.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.CleanMenuItem;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.ExtGStateName = state.SortEditor;

			visualObjects.Add(pathObject);

			// A new list is assigned rather than clearing the old one, because the emitted
			// object's collection was built from the transformed copies, not from this list.
			pathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a filled path; only FillOddEven selects the even-odd rule, and both non-zero
		/// operators map to NonZero.
		/// </summary>
		private void FillPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> items = TransformPathItems(state);

			PdfPathVisualObject pathObject = new PdfPathVisualObject();
			pathObject.PathItems = new PdfPathItemCollection(items);
			// The brush follows the same pattern-or-solid choice that SetPen makes for strokes.
			pathObject.FillMode = op == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.OddEven : PdfFillMode.NonZero;
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.GetColor(state.FillColor) as PdfPatternColor);
			else
				pathObject.Brush = new PdfBrush(state.FillColorSpace.GetColor(state.FillColor));
			pathObject.CTM = new PdfMatrix(state.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.CleanMenuItem;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.ExtGStateName = state.SortEditor;

			visualObjects.Add(pathObject);

			pathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a path that is both filled and stroked, with a pen and a brush, and then resets
		/// the queue.
		/// </summary>
		private void FillStrokePath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> items = TransformPathItems(state);

			PdfPathVisualObject pathObject = new PdfPathVisualObject();
			pathObject.PathItems = new PdfPathItemCollection(items);
			// Both even-odd variants, plain and closing, select OddEven; every other operator
			// routed here fills with NonZero.
			pathObject.FillMode = op == PdfContentStreamOperatorType.FillEvenOddStroke
				|| op == PdfContentStreamOperatorType.CloseFillEvenOddStroke ? PdfFillMode.OddEven : PdfFillMode.NonZero;
			SetPen(state, pathObject);
			if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
				pathObject.Brush = new PdfPatternBrush(state.FillColorSpace.GetColor(state.FillColor) as PdfPatternColor);
			else
				pathObject.Brush = new PdfBrush(state.FillColorSpace.GetColor(state.FillColor));
			pathObject.CTM = new PdfMatrix(state.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.CleanMenuItem;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.ExtGStateName = state.SortEditor;

			visualObjects.Add(pathObject);

			pathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a clipping path object and makes it the state's clip for every object drawn
		/// afterwards until the state is restored.
		/// </summary>
		private void ClipPath(PdfGraphicsState state, PdfContentStreamOperatorType op)
		{
			List<PdfPathItem> items = TransformPathItems(state);

			PdfPathVisualObject pathObject = new PdfPathVisualObject();
			pathObject.PathItems = new PdfPathItemCollection(items);
			pathObject.FillMode = op == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.OddEven : PdfFillMode.NonZero;
			pathObject.IsClippingPath = true;
			pathObject.CTM = new PdfMatrix(state.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.CleanMenuItem;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.ExtGStateName = state.SortEditor;

			visualObjects.Add(pathObject);

			// Unlike the paint methods, pathItems is left as it is, so the painting or end-path
			// operator that follows a clip operator sees the same items.
			state.CleanMenuItem = pathObject;
		}

		/// <summary>
		/// Handles the end-path operator, which paints nothing; it usually follows a clip operator.
		/// </summary>
		private void EndPath(PdfGraphicsState state)
		{
			// An empty queue emits nothing.
			if (pathItems.Count == 0)
				return;

			PdfPathVisualObject pathObject = null;

			if (visualObjects.Count > 0)
			{
				// When the last collected object is a clipping path, the queue is dropped without
				// emitting, so a clip followed by an end-path leaves only the clip object.
				pathObject = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;
				if (pathObject != null && pathObject.IsClippingPath == true)
				{ //Do not add empty path object just for clip.
					pathItems = new List<PdfPathItem>();
					return;
				}
			}
			List<PdfPathItem> items = TransformPathItems(state);

			pathObject = new PdfPathVisualObject();
			pathObject.PathItems = new PdfPathItemCollection(items);

			pathObject.CTM = new PdfMatrix(state.CTM);
			pathObject.GraphicsState = new PdfVisualObjectGraphicsState();
			pathObject.GraphicsState.ClippingPath = state.CleanMenuItem;
			pathObject.GraphicsState.FillAlpha = state.FillAlpha;
			pathObject.GraphicsState.StrokeAlpha = state.StrokeAlpha;
			pathObject.GraphicsState.ExtGStateName = state.SortEditor;

			visualObjects.Add(pathObject);

			pathItems = new List<PdfPathItem>();
		}

		/// <summary>
		/// Uses reference equality, so only the identical stream object counts as open; two
		/// distinct streams with equal contents do not.
		/// </summary>
		private bool IsFormOpen(PdfCosStream form)
		{
			for (int i = 0; i < openForms.Count; i++)
				if (ReferenceEquals(openForms[i], form))
					return true;
			return false;
		}

		/// <summary>
		/// Shared with the text-showing branch; its Fragments are drained after each show operator.
		/// </summary>
		private StyledTextExtractionParser textParser;
		/// <summary>
		/// Path items queued since the last paint, clip or end-path operator, held in user-space
		/// coordinates.
		/// </summary>
		private List<PdfPathItem> pathItems;
		/// <summary>
		/// Output list, in the order the objects were drawn.
		/// </summary>
		private List<PdfVisualObject> visualObjects;
		/// <summary>
		/// Forms currently being parsed along the nesting chain; child collectors take this same
		/// list instance in place of their own.
		/// </summary>
		private List<PdfCosStream> openForms = new List<PdfCosStream>();

		/// <summary>
		/// Returns the live list rather than a copy, so callers see objects added by any further
		/// parsing.
		/// </summary>
		internal List<PdfVisualObject> VisualObjects
		{
			get
			{
				return visualObjects;
			}
		}
	}
}
