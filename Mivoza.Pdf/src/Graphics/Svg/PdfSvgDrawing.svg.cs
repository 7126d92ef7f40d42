/*
 * Loads an SVG document from a stream and, when asked, replays it as PDF drawing operations into
 * this form XObject's content stream. The constructor only parses the XML and checks the root;
 * RenderSvgDrawing runs once, sizes the bounding box from the root's width, height and viewBox,
 * then walks the tree recursively. Each element passes through three dispatch steps: begin saves
 * graphics state and applies transform and clip, render draws the shape with a pen and brush built
 * by SvgStyleHelper, and end restores state, so saves and restores stay paired around children.
 * Path data strings go through a character scanner that feeds numeric arguments to PdfPath
 * commands.
 */
namespace Mivoza.Pdf.Graphics.Svg
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using Mivoza.Pdf;
	using Mivoza.Pdf.Core;
	using Mivoza.Pdf.Core.Cos;
	using Mivoza.Pdf.Core.Xml;
	using Mivoza.Pdf.Pcl;

	/// <summary>
	/// Represents PDF form XObject which is generated from a given scalable vector graphics (SVG) formatted XML document.
	/// </summary>
	public class PdfSvgDrawing : PdfFormXObject
	{
		/// <summary>
		/// Parsed document; its Root is the element checked in ParseSvg and walked by
		/// RenderElement.
		/// </summary>
		private XmlDocument m_xmlDocument;

		/// <summary>
		/// Shared cache that turns attribute name strings into the name keys used for every
		/// attribute lookup.
		/// </summary>
		private XmlNameCache m_xmlNameCache;

		/// <summary>
		/// Set before rendering starts, so RenderSvgDrawing draws at most once per instance.
		/// </summary>
		private bool m_isRendered;

		/// <summary>
		/// Shape nodes for which RenderClip pushed a graphics state; EndClip restores only for
		/// nodes found here and then removes them. Only the key's presence is used, not the bool
		/// value.
		/// </summary>
		private Dictionary<XmlNode, bool> m_stateContainerNodes;

		/// <summary>
		/// Text fonts chosen by RenderTextChild from bold and italic; that method sets Size,
		/// Underline and Strikethrough while drawing, then puts Size back to its earlier value and
		/// both flags to false.
		/// </summary>
		private PdfFont m_defaultRegularFont;

		private PdfFont m_defaultBoldFont;

		private PdfFont m_defaultItalicFont;

		private PdfFont m_defaultBoldItalicFont;

		/// <summary>
		/// Initializes a new instance of <see cref="PdfSvgDrawing"/> class using specified stream.
		/// </summary>
		/// <param name="stream">The stream to read svg drawing from.</param>
		/// <exception cref="System.ArgumentException">The svg root node is missing.</exception>
		public PdfSvgDrawing(Stream stream)
			: base(1, 1)
		{
			// Only parsing happens here; the bounding box and content are written later by
			// RenderElement when RenderSvgDrawing is called.
			this.ParseSvg(stream);
		}

		internal bool IsRendered
		{
			get
			{
				// True as soon as RenderSvgDrawing has begun, even when the root yields no
				// drawable size and nothing is drawn.
				return this.m_isRendered;
			}
		}

		private void ParseSvg(Stream stream)
		{
			// Defaults are the four Helvetica faces at size 10, set before loading so callers can
			// replace them through the properties before rendering.
			this.m_defaultRegularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			this.m_defaultBoldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
			this.m_defaultItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
			this.m_defaultBoldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);
			this.m_isRendered = false;
			this.m_xmlDocument = new XmlDocument();
			this.m_xmlDocument.Load(stream);
			this.m_xmlNameCache = new XmlNameCache();
			this.m_stateContainerNodes = new Dictionary<XmlNode, bool>();
			// The root is checked only after Load has parsed the whole stream; a missing root or
			// one whose local name is not svg throws ArgumentException.
			if (this.m_xmlDocument.Root == null || this.m_xmlDocument.Root.Name.LocalName != "svg")
			{
				throw new ArgumentException("<svg> root node is missing.");
			}
		}

		/// <summary>
		/// Gets or sets regular font used for rendering svg drawing.
		/// </summary>
		public PdfFont DefaultRegularFont
		{
			get
			{
				return this.m_defaultRegularFont;
			}
			set
			{
				this.m_defaultRegularFont = value;
			}
		}

		/// <summary>
		/// Gets or sets bold font used for rendering svg drawing.
		/// </summary>
		public PdfFont DefaultBoldFont
		{
			get
			{
				return this.m_defaultBoldFont;
			}
			set
			{
				this.m_defaultBoldFont = value;
			}
		}

		/// <summary>
		/// Gets or sets italic font used for rendering svg drawing.
		/// </summary>
		public PdfFont DefaultItalicFont
		{
			get
			{
				return this.m_defaultItalicFont;
			}
			set
			{
				this.m_defaultItalicFont = value;
			}
		}

		/// <summary>
		/// Gets or sets bold italic font used for rendering svg drawing.
		/// </summary>
		public PdfFont DefaultBoldItalicFont
		{
			get
			{
				return this.m_defaultBoldItalicFont;
			}
			set
			{
				this.m_defaultBoldItalicFont = value;
			}
		}

		/// <summary>
		/// Renders the svg drawing to the form XObject.
		/// </summary>
		public void RenderSvgDrawing()
		{
			if (!this.m_isRendered)
			{
				// The flag is set before rendering, so a second call does nothing, including after
				// an exception thrown during rendering.
				this.m_isRendered = true;
				this.RenderElement(this.m_xmlDocument.Root);
			}
		}

		private void RenderElement(XmlNode node)
		{
			// Works out the output size from the root's width, height and viewBox, writes it as
			// the bounding box, and sets up the coordinate mapping before drawing the root's
			// children.
			double docx = 0;
			double docy = 0;
			double docwidth = 0;
			double docheight = 0;
			bool widthIsPercent = false;
			bool heightIsPercent = false;
			
			double w = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("width"), 0, out widthIsPercent);
			double h = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("height"), 0, out heightIsPercent);
			string str = "";
			// The null check covers a missing viewBox; tokens split on spaces and commas, fewer
			// than four tokens leave all four values at zero, and a token that fails to parse also
			// gives zero.
			node.Attributes.TryGetValue(this.m_xmlNameCache.GetName("viewBox"), out str);
			if (str != null)
			{
				string[] array = str.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (array.Length >= 4)
				{
					double.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out docx);
					double.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out docy);
					double.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out docwidth);
					double.TryParse(array[3], NumberStyles.Float, CultureInfo.InvariantCulture, out docheight);
				}
			}
			// A missing or non-positive width falls back to the viewBox width; a percent width is
			// taken relative to it, e.g. width="50%" with viewBox "0 0 200 100" gives 50 * 200 /
			// 100 = 100.
			if (w <= 0)
			{
				w = docwidth;
			}
			else if (widthIsPercent)
			{
				w = w * docwidth / 100;
			}
			if (h <= 0)
			{
				h = docheight;
			}
			else if (heightIsPercent)
			{
				h = h * docheight / 100;
			}
			// If either size is still zero or less, nothing is written and the form stays empty.
			if (w > 0 && h > 0)
			{
				// The bounding box spans 0,0 to w,h, so one SVG user unit of the outer size maps
				// to one PDF unit.
				PdfCosArray bBox = new PdfCosArray(new double[] { 0, 0, w, h });
				this.contentStreamContainer[PdfNames.BBox] = bBox;
				// The content stream is replaced with a new block stream before any operators are
				// written.
				this.Graphics.ContentStream.InternalStream = new PdfBlockStream();
				ContentOperatorWriter.WritePageRotation(this.Graphics.ContentStream.InternalStream, 0, 0, w, h, 0);
				PdfGraphics activeGraphics = this.Graphics;
				// With a valid viewBox, content is drawn into a nested form of viewBox size,
				// scaled uniformly by the smaller factor; e.g. w=300, h=100 and a 100 by 100
				// viewBox give factors 3 and 1, so the scale is 1.
				if (docwidth > 0 && docheight > 0)
				{
					double docfactor = Math.Min(w / docwidth, h / docheight);
					this.Graphics.ScaleTransform(docfactor, docfactor);
					PdfFormXObject xObject = new PdfFormXObject(docwidth, docheight);
					this.Graphics.DrawFormXObject(xObject, 0, 0, xObject.Width, xObject.Height);
					activeGraphics = xObject.Graphics;
					// Shifting by the negated viewBox origin puts the viewBox's top-left corner at
					// the nested form's origin; all children then draw through activeGraphics.
					activeGraphics.TranslateTransform(-docx, -docy);
				}
				// Only the root's children pass through RenderNode, so the root element itself
				// never goes through the begin, render and end dispatch.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					this.RenderNode(activeGraphics, node.ChildNodes[i]);
				}
			}
		}

		private void RenderNode(PdfGraphics g, XmlNode node)
		{
			// Text content is skipped here; text elements draw their own content in RenderText.
			if (node.Type == XmlNodeType.Text)
			{
				return;
			}
			// defs and clipPath subtrees are skipped entirely; clip paths are drawn only when
			// referenced, through RenderClipPath.
			if (node.Name.Value == "defs" || node.Name.Value == "clipPath")
			{
				return;
			}
			if (node.Name.Value == "use")
			{
				// A use element is replaced by the node it references, which then renders with its
				// own attributes; the use element's own attributes are not applied, and a null
				// result skips the element.
				node = SvgStyleHelper.ResolveReference(node, this.m_xmlNameCache.GetName("xlink:href"));
			}
			if (node != null)
			{
				// The order begin, render, children, end keeps any state pushed in begin active
				// while children draw and pops it only after them.
				this.ExecuteBeginElement(g, node);
				this.ExecuteRenderShape(g, node);
				// Children of text elements are visited here too, but text nodes return early and
				// names with no dispatch case draw nothing, so text content is drawn only by
				// RenderText.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					this.RenderNode(g, node.ChildNodes[i]);
				}
				this.ExecuteEndElement(g, node);
			}
		}

		private void ExecuteBeginElement(PdfGraphics g, XmlNode node)
		{
			// Element names with no case do nothing in any of the three dispatchers, though
			// RenderNode still visits their children.
			switch (node.Name.LocalName)
			{
				case "svg":
					this.BeginSvg(g, node);
					break;
				case "g":
					this.BeginG(g, node);
					break;
				case "rect":
					this.BeginRect(g, node);
					break;
				case "circle":
					this.BeginCircle(g, node);
					break;
				case "ellipse":
					this.BeginEllipse(g, node);
					break;
				case "line":
					this.BeginLine(g, node);
					break;
				case "polyline":
				case "polygon":
					this.BeginPoly(g, node);
					break;
				case "path":
					this.BeginPath(g, node);
					break;
				case "text":
					this.BeginText(g, node);
					break;
			}
		}

		private void ExecuteRenderShape(PdfGraphics g, XmlNode node)
		{
			switch (node.Name.LocalName)
			{
				case "svg":
					this.RenderSvg(g, node);
					break;
				case "rect":
					this.RenderRect(g, node);
					break;
				case "circle":
					this.RenderCircle(g, node);
					break;
				case "ellipse":
					this.RenderEllipse(g, node);
					break;
				case "line":
					this.RenderLine(g, node);
					break;
				case "polyline":
					this.RenderPoly(g, node, false);
					break;
				case "polygon":
					this.RenderPoly(g, node, true);
					break;
				case "path":
					this.RenderPath(g, node);
					break;
				case "text":
					this.RenderText(g, node);
					break;
			}
		}

		private void ExecuteEndElement(PdfGraphics g, XmlNode node)
		{
			switch (node.Name.LocalName)
			{
				case "svg":
					this.EndSvg(g, node);
					break;
				case "g":
					this.EndG(g, node);
					break;
				case "rect":
					this.EndRect(g, node);
					break;
				case "circle":
					this.EndCircle(g, node);
					break;
				case "ellipse":
					this.EndEllipse(g, node);
					break;
				case "line":
					this.EndLine(g, node);
					break;
				case "polyline":
				case "polygon":
					this.EndPoly(g, node);
					break;
				case "path":
					this.EndPath(g, node);
					break;
				case "text":
					this.EndText(g, node);
					break;
			}
		}

		private void BeginG(PdfGraphics g, XmlNode node)
		{
			// State is saved every time, so EndG can always restore without bookkeeping.
			g.SaveGraphicsState();
			PdfMatrix transform = SvgStyleHelper.GetTransform(node, this.m_xmlNameCache.GetName("transform"));
			if (transform != null)
			{
				// The transform is applied before the clip, so the clip path is read in the
				// group's transformed coordinates.
				g.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}
			XmlNode clipPath = SvgStyleHelper.ResolveClipPath(node, this.m_xmlNameCache.GetName("clip-path"));
			if (clipPath != null)
			{
				this.RenderClipPath(g, node, clipPath);
			}
		}

		private void EndG(PdfGraphics g, XmlNode node)
		{
			g.RestoreGraphicsState();
		}

		private void BeginSvg(PdfGraphics g, XmlNode node)
		{
			// The state saved here also holds the clip and viewBox mapping that RenderSvg adds
			// next; EndSvg pops it once the children are drawn.
			g.SaveGraphicsState();
			XmlNode clipPath = SvgStyleHelper.ResolveClipPath(node, this.m_xmlNameCache.GetName("clip-path"));
			if (clipPath != null)
			{
				this.RenderClipPath(g, node, clipPath);
			}
		}

		private void RenderSvg(PdfGraphics g, XmlNode node)
		{
			// A nested svg first clips to 0,0,w,h; a missing width or height reads as 0 and gives
			// an empty clip rectangle.
			double w = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("width"), 0);
			double h = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("height"), 0);
			PdfPath clip = new PdfPath();
			clip.AddRectangle(0, 0, w, h);
			g.SetClip(clip);
			string str = "";
			node.Attributes.TryGetValue(this.m_xmlNameCache.GetName("viewBox"), out str);
			if (str != null)
			{
				string[] arr = str.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
				// With fewer than four viewBox values the clip stays but no scaling or offset is
				// applied.
				if (arr.Length < 4)
				{
					return;
				}
				double docx = 0;
				double.TryParse(arr[0], NumberStyles.Float, CultureInfo.InvariantCulture, out docx);
				double docy = 0;
				double.TryParse(arr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out docy);
				double docw = 0;
				double.TryParse(arr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out docw);
				double doch = 0;
				double.TryParse(arr[3], NumberStyles.Float, CultureInfo.InvariantCulture, out doch);
				// A zero or negative viewBox size skips the mapping altogether.
				if (docw > 0 && doch > 0)
				{
					double docwidth = docw;
					double docheight = doch;
					bool isDefaultScaling = true;
					str = "";
					// preserveAspectRatio tokens split on single spaces: three or more read as
					// "defer align meetOrSlice", two as either "defer align" or "align
					// meetOrSlice", one as align alone; meet is the default.
					node.Attributes.TryGetValue(this.m_xmlNameCache.GetName("preserveAspectRatio"), out str);
					if (str != null)
					{
						string[] vps = str.Split(' ');
						string align = "none";
						string meetorslice = "meet";
						if (vps.Length >= 3)
						{
							align = vps[1].Trim();
							meetorslice = vps[2].Trim();
						}
						else if (vps.Length == 2)
						{
							if (vps[0].Trim() == "defer")
							{
								align = vps[1].Trim();
							}
							else
							{
								align = vps[0].Trim();
								meetorslice = vps[1].Trim();
							}
						}
						else if (vps.Length == 1)
						{
							align = vps[0].Trim();
						}
						// With no attribute, or an align of "none" or empty, isDefaultScaling
						// stays true and the viewBox is stretched to fill the viewport.
						if (align != "none" && align != "")
						{
							isDefaultScaling = false;
							double viewportratio = w / h;
							double docratio = docwidth / docheight;
							double factorwidth = w / docwidth;
							double factorheight = h / docheight;
							// When the viewBox is wider in ratio than the viewport, meet leaves
							// spare height, so only the Y part of align matters, and slice
							// overflows width, so only the X part matters; the else branch swaps
							// these.
							if (docratio > viewportratio)
							{
								if (meetorslice == "meet")
								{
									double factor = Math.Min(factorwidth, factorheight);
									if (align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
									{
									}
									else if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
									{
										// Translations are applied before the scale, so offsets
										// are in viewport units rather than viewBox units.
										g.TranslateTransform(0, (h - (factor * docheight)) / 2);
									}
									else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
									{
										g.TranslateTransform(0, h - (factor * docheight));
									}
									g.ScaleTransform(factor, factor);
								}
								else
								{
									double factor = Math.Max(factorwidth, factorheight);
									if (align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
									{
									}
									else if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
									{
										g.TranslateTransform((w - (factor * docwidth)) / 2, 0);
									}
									else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
									{
										g.TranslateTransform(w - (factor * docwidth), 0);
									}
									g.ScaleTransform(factor, factor);
								}
							}
							else
							{
								// E.g. a 200 by 100 viewport with a 100 by 100 viewBox and
								// xMidYMid meet: ratios 1 and 2 pick this branch, factors 2 and 1
								// give scale 1, and the shift is (200 - 100) / 2 = 50 in x.
								if (meetorslice == "meet")
								{
									double factor = Math.Min(factorwidth, factorheight);
									if (align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
									{
									}
									else if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
									{
										g.TranslateTransform((w - (factor * docwidth)) / 2, 0);
									}
									else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
									{
										g.TranslateTransform(w - (factor * docwidth), 0);
									}
									g.ScaleTransform(factor, factor);
								}
								else
								{
									// Same sizes with slice: scale is max(2, 1) = 2 and the shift
									// is (100 - 200) / 2 = -50 in y, cutting equal amounts off top
									// and bottom.
									double factor = Math.Max(factorwidth, factorheight);
									if (align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
									{
									}
									else if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
									{
										g.TranslateTransform(0, (h - (factor * docheight)) / 2);
									}
									else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
									{
										g.TranslateTransform(0, h - (factor * docheight));
									}
									g.ScaleTransform(factor, factor);
								}
							}
						}
					}
					if (isDefaultScaling)
					{
						// The default stretch is non-uniform; e.g. the 200 by 100 viewport over a
						// 100 by 100 viewBox scales x by 2 and y by 1.
						g.ScaleTransform(w / docw, h / doch);
					}
					// Applied after the scale, so the viewBox origin is moved in viewBox units
					// onto the viewport origin.
					g.TranslateTransform(-docx, -docy);
				}
			}
		}

		private void EndSvg(PdfGraphics g, XmlNode node)
		{
			g.RestoreGraphicsState();
		}

		private void BeginRect(PdfGraphics g, XmlNode node)
		{
			// Pushes state only when the element has a transform or a clip-path; EndRect pops it
			// through EndClip.
			this.RenderClip(g, node);
		}

		private void RenderRect(PdfGraphics g, XmlNode node)
		{
			double x = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("x"), 0);
			double y = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("y"), 0);
			double w = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("width"), 0);
			double h = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("height"), 0);
			double rx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("rx"), 0);
			double ry = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("ry"), 0);
			PdfPen pen = null;
			PdfBrush brush = null;
			// The rectangle's own bounds are passed to SvgStyleHelper together with the stroke and
			// fill names when building the pen and brush.
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, w, h), out pen, out brush);
			if (w > 0 && h > 0)
			{
				// A missing corner radius copies the other, and each is capped at half the side;
				// e.g. w=40, h=20, rx=15 with no ry gives ry=15, capped to 10, then diameters 30
				// and 20.
				if (rx > 0 || ry > 0)
				{
					if (rx <= 0)
					{
						rx = ry;
					}
					if (ry <= 0)
					{
						ry = rx;
					}
					if (rx > w / 2)
					{
						rx = w / 2;
					}
					if (ry > h / 2)
					{
						ry = h / 2;
					}
					// DrawRoundRectangle takes corner diameters, hence the doubling.
					g.DrawRoundRectangle(pen, brush, x, y, w, h, rx * 2, ry * 2);
				}
				else
				{
					// Zero or negative width or height skips drawing, though the pen and brush are
					// still built.
					g.DrawRectangle(pen, brush, x, y, w, h);
				}
			}
		}

		private void EndRect(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private void BeginCircle(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderCircle(PdfGraphics g, XmlNode node)
		{
			double cx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("cx"), 0);
			double cy = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("cy"), 0);
			double r = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("r"), 0);
			PdfPen pen = null;
			PdfBrush brush = null;
			// The circle's bounding square, from center and radius, is the rectangle given to the
			// pen and brush; nothing is drawn unless r is positive.
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), new PdfVisualRectangle(cx - r, cy - r, 2 * r, 2 * r), out pen, out brush);
			if (r > 0)
			{
				g.DrawEllipse(pen, brush, cx - r, cy - r, 2 * r, 2 * r);
			}
		}

		private void EndCircle(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private void BeginEllipse(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderEllipse(PdfGraphics g, XmlNode node)
		{
			double cx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("cx"), 0);
			double cy = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("cy"), 0);
			double rx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("rx"), 0);
			double ry = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("ry"), 0);
			PdfPen pen = null;
			PdfBrush brush = null;
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), new PdfVisualRectangle(cx - rx, cy - ry, 2 * rx, 2 * ry), out pen, out brush);
			if (rx > 0)
			{
				// Center and radii become the top-left corner and full width and height that
				// DrawEllipse expects.
				g.DrawEllipse(pen, brush, cx - rx, cy - ry, 2 * rx, 2 * ry);
			}
		}

		private void EndEllipse(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}
		
		private void BeginLine(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderLine(PdfGraphics g, XmlNode node)
		{
			double x1 = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("x1"), 0);
			double y1 = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("y1"), 0);
			double x2 = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("x2"), 0);
			double y2 = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("y2"), 0);
			// The line's bounding box comes from the sorted endpoints; a horizontal or vertical
			// line gives a box of zero height or width.
			double minx = Math.Min(x1, x2);
			double maxx = Math.Max(x1, x2);
			double miny = Math.Min(y1, y2);
			double maxy = Math.Max(y1, y2);
			PdfPen pen = null;
			PdfBrush brush = null;
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), new PdfVisualRectangle(minx, miny, maxx - minx, maxy - miny), out pen, out brush);
			g.DrawLine(pen, x1, y1, x2, y2);
		}

		private void EndLine(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private void BeginPoly(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderPoly(PdfGraphics g, XmlNode node, bool close)
		{
			PdfPath path = new PdfPath();
			string strpoints = "";
			if (node.Attributes.ContainsKey(this.m_xmlNameCache.GetName("points")))
			{
				strpoints = node.Attributes[this.m_xmlNameCache.GetName("points")];
			}
			// Each token split on whitespace is one x,y point; a token without a comma reads as
			// that x with y = 0, and a part that fails to parse gives 0.
			string[] coords = strpoints.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			bool commandstart = true;
			for (int i = 0; i < coords.Length; i++)
			{
				string coord = coords[i];
				string[] xy = coord.Split(',');
				double x = 0;
				double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
				double y = 0;
				if (xy.Length > 1)
				{
					double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
				}
				// The first point starts the subpath and every later point adds a line segment;
				// polygon closes the subpath, polyline leaves it open.
				if (commandstart)
				{
					path.StartSubpath(x, y);
					commandstart = false;
				}
				else
				{
					path.AddLineTo(x, y);
				}
			}
			if (close)
			{
				path.CloseSubpath();
			}
			PdfPen pen = null;
			PdfBrush brush = null;
			// The bounds of the finished path are what the pen and brush receive, so the path must
			// be built before they are created.
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), path.OuterRect, out pen, out brush);
			g.DrawPath(pen, brush, path);
		}

		private void EndPoly(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private void BeginPath(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderPath(PdfGraphics g, XmlNode node)
		{
			string pathdata = "";
			if (node.Attributes.ContainsKey(this.m_xmlNameCache.GetName("d")))
			{
				pathdata = node.Attributes[this.m_xmlNameCache.GetName("d")];
			}
			// A missing or empty d attribute draws nothing and creates no pen or brush.
			if (pathdata.Length == 0)
			{
				return;
			}
			PdfPath tpath = new PdfPath();
			this.CreatePathData(tpath, pathdata);
			PdfPen pen = null;
			PdfBrush brush = null;
			SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), tpath.OuterRect, out pen, out brush);
			g.DrawPath(pen, brush, tpath);
		}
		
		private void CreatePathData(PdfPath path, string pathdata)
		{
			// Scans path data one character at a time: comma means a number is in progress, value
			// holds its digits as an integer, mult is 10 to the power of the digits after the
			// point, and sign and the exponent mantissa are kept beside them.
			char command = '\0';
			double[] argv = new double[1024];
			int argc = 0;
			bool comma = false;
			bool exponent = false;
			double dexponent = 0;
			double value = 0;
			int sign = 1;
			double mult = 1;
			bool point = false;
			for (int i = 0; i < pathdata.Length; i++)
			{
				// A command letter finishes any pending number, draws the previous command with
				// its collected arguments, then starts collecting for the new letter; the first
				// call, with command '\0', matches no case.
				if (pathdata[i] == 'M' || pathdata[i] == 'm' || pathdata[i] == 'L' || pathdata[i] == 'l' || pathdata[i] == 'H' || pathdata[i] == 'h' || pathdata[i] == 'V' || pathdata[i] == 'v' || pathdata[i] == 'C' || pathdata[i] == 'c' || pathdata[i] == 'S' || pathdata[i] == 's' || pathdata[i] == 'Q' || pathdata[i] == 'q' || pathdata[i] == 'T' || pathdata[i] == 't' || pathdata[i] == 'A' || pathdata[i] == 'a')
				{
					if (comma)
					{
						// E.g. "12.5" builds value 125 with mult 10, giving 12.5; for "1.5e2" the
						// mantissa 1.5 was saved at 'e', so the result is 1.5 * 10^2 = 150.
						value = sign * value / mult;
						if (exponent == true)
						{
							value = dexponent * Math.Pow(10, value);
						}
						argv = AppendArgument(argv, argc, value);
						argc++;
						value = 0;
						sign = 1;
						mult = 1;
						point = false;
					}
					comma = false;
					exponent = false;
					this.Draw(path, command, argv, argc);
					command = pathdata[i];
					argc = 0;
				}

				// Z or z flushes and draws the current command, closes the subpath, and resets
				// command to '\0', so numbers after it with no new letter are dropped.
				if (pathdata[i] == 'Z' || pathdata[i] == 'z')
				{
					if (comma)
					{
						value = sign * value / mult;
						if (exponent == true)
						{
							value = dexponent * Math.Pow(10, value);
						}
						argv = AppendArgument(argv, argc, value);
						argc++;
						value = 0;
						sign = 1;
						mult = 1;
						point = false;
					}
					comma = false;
					exponent = false;
					this.Draw(path, command, argv, argc);
					argc = 0;
					command = '\0';
					path.CloseSubpath();
				}

				// Whitespace and commas only end the number in progress; repeated separators do
				// nothing.
				if (pathdata[i] == ' ' || pathdata[i] == ',' || pathdata[i] == '\t' || pathdata[i] == '\n' || pathdata[i] == '\r')
				{
					if (comma)
					{
						value = sign * value / mult;
						if (exponent == true)
						{
							value = dexponent * Math.Pow(10, value);
						}
						argv = AppendArgument(argv, argc, value);
						argc++;
						value = 0;
						sign = 1;
						mult = 1;
						point = false;
					}
					comma = false;
					exponent = false;
				}

				if (pathdata[i] >= '0' && pathdata[i] <= '9')
				{
					comma = true;
					// Digits after a point also grow mult, so "0.25" is value 25 divided by mult
					// 100.
					value = value * 10 + (pathdata[i] - '0');
					if (point)
					{
						mult *= 10;
					}
				}

				if (pathdata[i] == '-')
				{
					// A minus ends a number in progress, so "10-5" gives 10 and -5; after 'e' it
					// only sets the exponent's sign, so "1e-3" gives 1 * 10^-3.
					if (comma && !exponent)
					{
						argv = AppendArgument(argv, argc, sign * value / mult);
						argc++;
						value = 0;
						sign = 1;
						mult = 1;
						point = false;
					}
					comma = false;
					sign = -1;
				}

				if (pathdata[i] == 'e')
				{
					if (comma)
					{
						// The digits read so far become the mantissa, and the digits that follow
						// are read as the exponent.
						dexponent = sign * value / mult;
						value = 0;
						sign = 1;
						mult = 1;
						point = false;
					}
					comma = false;
					exponent = true;
				}

				if (pathdata[i] == '.')
				{
					// A second point inside one number starts a new number, so ".5.5" gives 0.5
					// and 0.5.
					if (comma && !exponent)
					{
						if (point)
						{
							argv = AppendArgument(argv, argc, sign * value / mult);
							argc++;
							value = 0;
							sign = 1;
							mult = 1;
						}
					}
					point = true;
					comma = false;
				}
			}

			// Data that ends without Z still has its last number and command flushed here.
			if (comma)
			{
				value = sign * value / mult;
				if (exponent == true)
				{
					value = dexponent * Math.Pow(10, value);
				}
				argv = AppendArgument(argv, argc, value);
				argc++;
				value = 0;
				sign = 1;
				mult = 1;
				point = false;
			}

			if (argc > 0)
			{
				this.Draw(path, command, argv, argc);
			}
		}

		private static double[] AppendArgument(double[] argv, int argc, double value)
		{
			// Capacity doubles when full; Array.Resize gives a new array, so every caller must
			// store the returned reference.
			if (argc >= argv.Length)
			{
				Array.Resize(ref argv, argv.Length * 2);
			}
			argv[argc] = value;
			return argv;
		}

		private void Draw(PdfPath path, char command, double[] argv, int argc)
		{
			switch (command)
			{
				case 'M':
					{
						// The step of argc makes this loop run at most once, starting the subpath
						// at the first pair; later pairs become line segments, e.g. "M 10 20 30
						// 40" starts at 10,20 and lines to 30,40.
						for (int i = 0; i < argc - 1; i += argc)
						{
							path.StartSubpath(argv[i], argv[i + 1]);
						}
						for (int i = 2; i < argc - 1; i += 2)
						{
							path.AddLineTo(argv[i], argv[i + 1]);
						}
						break;
					}
				case 'm':
					{
						for (int i = 0; i < argc - 1; i += argc)
						{
							path.StartSubpathRelative(argv[i], argv[i + 1]);
						}
						for (int i = 2; i < argc - 1; i += 2)
						{
							path.AddLineToRelative(argv[i], argv[i + 1]);
						}
						break;
					}
				case 'L':
					{
						// Arguments are taken in complete groups for each command, two here, six
						// for C, four for S and Q; a leftover partial group is ignored.
						for (int i = 0; i < argc - 1; i += 2)
						{
							path.AddLineTo(argv[i], argv[i + 1]);
						}
						break;
					}
				case 'l':
					{
						for (int i = 0; i < argc - 1; i += 2)
						{
							path.AddLineToRelative(argv[i], argv[i + 1]);
						}
						break;
					}
				case 'H':
					{
						for (int i = 0; i < argc; i++)
						{
							// H and V keep the other coordinate from the path's current point, so
							// they need a current point from an earlier command.
							path.AddLineTo(argv[i], path.Current.Y);
						}
						break;
					}
				case 'h':
					{
						for (int i = 0; i < argc; i++)
						{
							path.AddLineToRelative(argv[i], 0);
						}
						break;
					}
				case 'V':
					{
						for (int i = 0; i < argc; i++)
						{
							path.AddLineTo(path.Current.X, argv[i]);
						}
						break;
					}
				case 'v':
					{
						for (int i = 0; i < argc; i++)
						{
							path.AddLineToRelative(0, argv[i]);
						}
						break;
					}
				case 'C':
					{
						for (int i = 0; i < argc - 5; i += 6)
						{
							path.AddBezierTo(argv[i], argv[i + 1], argv[i + 2], argv[i + 3], argv[i + 4], argv[i + 5]);
						}
						break;
					}
				case 'c':
					{
						for (int i = 0; i < argc - 5; i += 6)
						{
							path.AddBezierToRelative(argv[i], argv[i + 1], argv[i + 2], argv[i + 3], argv[i + 4], argv[i + 5]);
						}
						break;
					}
				case 'S':
					{
						for (int i = 0; i < argc - 3; i += 4)
						{
							path.AddSmoothBezierTo(argv[i], argv[i + 1], argv[i + 2], argv[i + 3]);
						}
						break;
					}
				case 's':
					{
						for (int i = 0; i < argc - 3; i += 4)
						{
							path.AddSmoothBezierToRelative(argv[i], argv[i + 1], argv[i + 2], argv[i + 3]);
						}
						break;
					}
				case 'Q':
					{
						for (int i = 0; i < argc - 3; i += 4)
						{
							path.AddQuadraticBezierTo(argv[i], argv[i + 1], argv[i + 2], argv[i + 3]);
						}
						break;
					}
				case 'q':
					{
						for (int i = 0; i < argc - 3; i += 4)
						{
							path.AddQuadraticBezierToRelative(argv[i], argv[i + 1], argv[i + 2], argv[i + 3]);
						}
						break;
					}
				case 'T':
					{
						for (int i = 0; i < argc - 1; i += 2)
						{
							path.AddSmoothQuadraticBezierTo(argv[i], argv[i + 1]);
						}
						break;
					}
				case 't':
					{
						for (int i = 0; i < argc - 1; i += 2)
						{
							path.AddSmoothQuadraticBezierToRelative(argv[i], argv[i + 1]);
						}
						break;
					}
				case 'A':
				case 'a':
					{
						// Arcs read groups of seven numbers: radii, rotation, large-arc flag,
						// sweep flag and endpoint; any non-zero flag value counts as true.
						for (int i = 0; i < argc / 7; i++)
						{
							double radiusx = argv[7 * i + 0];
							double radiusy = argv[7 * i + 1];
							double rotation = argv[7 * i + 2];
							bool largearc = argv[7 * i + 3] != 0;
							bool sweep = argv[7 * i + 4] != 0;
							double x = argv[7 * i + 5];
							double y = argv[7 * i + 6];

							// A zero radius gives a straight line to the endpoint instead of an
							// arc.
							if (radiusx == 0 || radiusy == 0)
							{
								path.AddLineTo(x, y);
							}
							else
							{
								PdfPoint p = new PdfPoint(x, y);
								// For relative arcs the endpoint is made absolute first, since
								// ConvertArcToCenter is given the absolute current point.
								if (command == 'a')
								{
									p.X = path.Current.X + p.X;
									p.Y = path.Current.Y + p.Y;
								}
								double[] arc = SvgStyleHelper.ConvertArcToCenter(path.Current, p, radiusx, radiusy, rotation, largearc,
														   sweep);
								x = arc[2] - arc[0];
								y = arc[3] - arc[1];
								// From the converted result, arc[0] and arc[1] are doubled into
								// width and height, and arc[2], arc[3] is used below as the pivot
								// for rotation.
								double w = arc[0] * 2;
								double h = arc[1] * 2;
								double left = -arc[4];
								double top = -arc[5];
								double[] bezarc = ContentOperatorWriter.BuildArcCurves(x, y, w, h, left, top);
								// Three matrices in turn move the curve points so the pivot is at
								// the origin, rotate them by the arc's rotation, and move them
								// back, turning the curves about arc[2], arc[3].
								PdfMatrix m = new PdfMatrix();
								m.Translate(-arc[2], -arc[3]);
								m.TransformPoints(bezarc);
								m = new PdfMatrix();
								m.Rotate(rotation);
								m.TransformPoints(bezarc);
								m = new PdfMatrix();
								m.Translate(arc[2], arc[3]);
								m.TransformPoints(bezarc);
								// Each eight-number group is a line to the segment's start
								// followed by one cubic curve through the next three points.
								for (int j = 0; j < bezarc.Length; j += 8)
								{
									path.AddLineTo(bezarc[j + 0], bezarc[j + 1]);
									path.AddBezierTo(bezarc[j + 2], bezarc[j + 3], bezarc[j + 4], bezarc[j + 5], bezarc[j + 6], bezarc[j + 7]);
								}
							}
						}
						break;
					}
			}
		}

		private void EndPath(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private void BeginText(PdfGraphics g, XmlNode node)
		{
			this.RenderClip(g, node);
		}

		private void RenderText(PdfGraphics g, XmlNode node)
		{
			double tx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("x"), 0);
			double ty = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("y"), 0);
			PdfSize size = new PdfSize(0, 0);
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				// Each child draws from the running position and returns its advance; adding it
				// moves the next child on, so runs of text follow each other.
				size = this.RenderTextChild(g, node.ChildNodes[i], tx, ty);
				tx += size.Width;
				ty += size.Height;
			}
		}

		private void EndText(PdfGraphics g, XmlNode node)
		{
			this.EndClip(g, node);
		}

		private PdfSize RenderTextChild(PdfGraphics g, XmlNode node, double parenttx, double parentty)
		{
			// A transform on the child is applied in its own saved state around its drawing.
			PdfMatrix transform = SvgStyleHelper.GetTransform(node, this.m_xmlNameCache.GetName("transform"));
			if (transform != null)
			{
				g.SaveGraphicsState();
				g.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}
			PdfSize size = new PdfSize(0, 0);
			// An own x or y replaces the parent's running position, and dx or dy is added on top.
			double tx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("x"), parenttx);
			double ty = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("y"), parentty);
			double dtx = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("dx"), 0);
			double dty = SvgStyleHelper.GetLength(node, this.m_xmlNameCache.GetName("dy"), 0);
			tx += dtx;
			ty += dty;
			string fontsizestr = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("font-size"));
			double fontsize = 0;
			// font-size is inherited; a missing or non-positive size draws nothing and returns a
			// zero advance.
			if (fontsizestr.Length > 0)
			{
				fontsize = SvgStyleHelper.ParseLength(fontsizestr, fontsize);
			}
			if (fontsize > 0)
			{
				PdfStringHorizontalAlign halign = PdfStringHorizontalAlign.Left;
				PdfStringVerticalAlign valign = PdfStringVerticalAlign.Bottom;
				string textanchor = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("text-anchor"));
				// text-anchor start, middle and end map to left, center and right alignment; other
				// values stay left. Vertical alignment is always Bottom.
				switch (textanchor)
				{
					case "start":
						halign = PdfStringHorizontalAlign.Left;
						break;
					case "middle":
						halign = PdfStringHorizontalAlign.Center;
						break;
					case "end":
						halign = PdfStringHorizontalAlign.Right;
						break;
				}
				PdfFont font = this.m_defaultRegularFont;
				string fontstyle = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("font-style"));
				bool italic = fontstyle == "italic" || fontstyle == "oblique";
				string fontweight = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("font-weight"));
				// Bold means bold, bolder or a weight of 600 to 900; italic means italic or
				// oblique; together they pick one of the four default fonts.
				bool bold = fontweight == "bold" || fontweight == "bolder" || fontweight == "600" || fontweight == "700" || fontweight == "800" || fontweight == "900";
				if (bold && italic)
				{
					font = this.m_defaultBoldItalicFont;
				}
				else if (bold)
				{
					font = this.m_defaultBoldFont;
				}
				else if (italic)
				{
					font = this.m_defaultItalicFont;
				}
				// The chosen font object is shared, so its size is changed only for this draw and
				// set back afterwards.
				double oldsize = font.Size;
				font.Size = fontsize;
				string textdecoration = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("text-decoration"));
				switch (textdecoration)
				{
					case "underline":
						font.Underline = true;
						break;
					case "line-through":
						font.Strikethrough = true;
						break;
				}
				PdfPen pen = null;
				PdfBrush brush = null;
				SvgStyleHelper.CreatePenAndBrush(node, this.m_xmlNameCache.GetName("stroke"), this.m_xmlNameCache.GetName("fill"), new PdfVisualRectangle(tx, ty, font.GetTextWidth(node.Content), fontsize), out pen, out brush);
				PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
				layoutOptions.X = tx;
				layoutOptions.Y = ty;
				layoutOptions.HorizontalAlign = halign;
				layoutOptions.VerticalAlign = valign;

				PdfStringAppearanceOptions appearanceOptions = new PdfStringAppearanceOptions();
				appearanceOptions.Font = font;
				appearanceOptions.Brush = brush;
				appearanceOptions.Pen = pen;
				// A trailing space is drawn and measured, so consecutive children are separated by
				// one space width; e.g. with dx=5 and measured width W the advance is 5 + W.
				g.DrawString(node.Content + " ", appearanceOptions, layoutOptions);
				double width = font.GetTextWidth(node.Content + " ");
				size.Width = dtx + width;
				size.Height = dty;
				font.Size = oldsize;
				font.Underline = false;
				font.Strikethrough = false;
			}
			if (node.Attributes.ContainsKey(this.m_xmlNameCache.GetName("transform")))
			{
				g.RestoreGraphicsState();
			}

			return size;
		}

		private void RenderClip(PdfGraphics g, XmlNode node)
		{
			PdfMatrix transform = SvgStyleHelper.GetTransform(node, this.m_xmlNameCache.GetName("transform"));
			XmlNode clipPath = SvgStyleHelper.ResolveClipPath(node, this.m_xmlNameCache.GetName("clip-path"));
			// State is saved only when there is a transform or a clip-path, and the node is
			// recorded so EndClip pops exactly those states.
			if (transform != null || clipPath != null)
			{
				g.SaveGraphicsState();
				m_stateContainerNodes[node] = true;
			}
			if (transform != null)
			{
				g.MultiplyTransform(transform.M11, transform.M12, transform.M21, transform.M22, transform.TX, transform.TY);
			}
			if (clipPath != null)
			{
				this.RenderClipPath(g, node, clipPath);
			}
		}

		private void EndClip(PdfGraphics g, XmlNode node)
		{
			// Nodes that pushed no state are missing from the dictionary, so this is a no-op for
			// them and pushes and pops stay balanced.
			if (this.m_stateContainerNodes.ContainsKey(node))
			{
				g.RestoreGraphicsState();
				this.m_stateContainerNodes.Remove(node);
			}
		}

		private void RenderClipPath(PdfGraphics g, XmlNode node, XmlNode clipPathNode)
		{
			XmlNode childNode = null;
			PdfPath path = new PdfPath();
			// Only path and rect children add to the clip, all merged into one path; other child
			// elements are ignored.
			for (int i = 0; i < clipPathNode.ChildNodes.Count; i++)
			{
				childNode = clipPathNode.ChildNodes[i];
				if (childNode.Name.Value == "path")
				{
					string pathdata = null;
					childNode.Attributes.TryGetValue(this.m_xmlNameCache.GetName("d"), out pathdata);
					if (pathdata != null)
					{
						this.CreatePathData(path, pathdata);
					}
				}
				if (childNode.Name.Value == "rect")
				{
					double x = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("x"), 0);
					double y = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("y"), 0);
					double w = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("width"), 0);
					double h = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("height"), 0);
					double rx = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("rx"), 0);
					double ry = SvgStyleHelper.GetLength(childNode, this.m_xmlNameCache.GetName("ry"), 0);
					if (w > 0 && h > 0)
					{
						// Corner radii follow the same rules as RenderRect: a missing radius
						// copies the other and each is capped at half the side.
						if (rx > 0 || ry > 0)
						{
							if (rx <= 0)
							{
								rx = ry;
							}
							if (ry <= 0)
							{
								ry = rx;
							}
							if (rx > w / 2)
							{
								rx = w / 2;
							}
							if (ry > h / 2)
							{
								ry = h / 2;
							}
							path.AddRoundRectangle(x, y, w, h, rx * 2, ry * 2);
						}
						else
						{
							path.AddRectangle(x, y, w, h);
						}
					}

				}
			}
			// clip-rule is read from the clipPath element first, then inherited from the clipped
			// element; only "evenodd" selects even-odd, any other value gives nonzero winding.
			string clipRule = null;
			clipPathNode.Attributes.TryGetValue(this.m_xmlNameCache.GetName("clip-rule"), out clipRule);
			if (clipRule == null)
			{
				clipRule = SvgStyleHelper.GetInheritedProperty(node, this.m_xmlNameCache.GetName("clip-rule"));
			}
			g.SetClip(path, clipRule == "evenodd" ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding);
		}

	}
}
