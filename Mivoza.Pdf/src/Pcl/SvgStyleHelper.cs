/*
 * Turns SVG element attributes and inherited styling into PDF drawing objects: colors, pens,
 * brushes, gradient shadings and transform matrices, plus a conversion of arcs from endpoint form
 * to center form. Reference lookups walk up from an element through its ancestors, scanning each
 * ancestor's children and any defs children for a matching id, and gradient lookup also follows
 * xlink:href chains with a visited list that stops cycles. CreatePenAndBrush is the main entry: it
 * reads stroke and fill through GetInheritedProperty, sends url(...) paints through
 * GetGradientColor to shading patterns and sends plain paints through ParseColor. All numeric
 * parsing uses the invariant culture, so a comma is never read as a decimal point. Every member is
 * static and the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Static helpers that read an XML node tree and its document's Css map; the only write is
	/// CopyAttributes, which gradient resolution uses to put attributes from a referencing gradient
	/// onto the gradient it refers to.
	/// </summary>
	internal class SvgStyleHelper
	{
		/// <summary>
		/// Finds the element named by an attribute written as url(#id) or #id, looking only inside
		/// defs children of the element's ancestors, starting at the parent and accepting any
		/// element name. The nearest ancestor with a match wins. Returns null when the attribute is
		/// absent or nothing matches.
		/// </summary>
		internal static XmlNode ResolveReference(XmlNode element, XmlName attributeName)
		{
			XmlNode returnValue = null;
			XmlName idAttrName = new XmlName("id");
			string referenceId = null;
			if (element.Attributes.TryGetValue(attributeName, out referenceId)) {
				if (referenceId.StartsWith("url(")) {
					// Drops the leading url( and the last character whatever it is, so url(#grad1)
					// becomes #grad1; the value has to end with the closing parenthesis for this
					// to work.
					referenceId = referenceId.Substring(4, referenceId.Length - 5);
				}
				// A bare id without # passes through unchanged, so both #grad1 and grad1 match an
				// element whose id is grad1.
				if (referenceId.StartsWith("#")) {
					referenceId = referenceId.Substring(1);
				}
				
				
				// search in parent elements
				for (XmlNode node = element.ParentNode; node != null; node = node.ParentNode) {
					// defs should contains all referenced elements
					for (int a = 0; a < node.ChildNodes.Count; ++a) {
						// Elements placed directly under an ancestor rather than inside defs are
						// not found by this method.
						if (node.ChildNodes[a].Name.Value == "defs") {
							XmlNode defNode = node.ChildNodes[a];
							for (int b = 0; b < defNode.ChildNodes.Count; ++b) {
								string id = null;
								// Children without an id leave id null, which never equals the
								// parsed reference string, so they are skipped.
								defNode.ChildNodes[b].Attributes.TryGetValue(idAttrName, out id);
								if (id == referenceId) {
									returnValue = defNode.ChildNodes[b];
									// This break leaves only the scan of the current defs; later
									// defs under the same ancestor are still scanned and a match
									// there replaces returnValue.
									break;
								}
							}
						}
					}
					// Stopping at the first ancestor with a match makes an inner defs shadow an
					// outer one that holds the same id.
					if (returnValue != null) {
						break;
					}
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Same ancestor walk as ResolveReference, but accepts only clipPath elements, found either
		/// directly among an ancestor's children or inside that ancestor's defs. Returns null when
		/// the attribute is missing or nothing matches.
		/// </summary>
		internal static XmlNode ResolveClipPath(XmlNode element, XmlName attributeName)
		{
			XmlNode returnValue = null;
			XmlName idAttrName = new XmlName("id");
			string referenceId = null;
			if (element.Attributes.TryGetValue(attributeName, out referenceId)) {
				if (referenceId.StartsWith("url(")) {
					referenceId = referenceId.Substring(4, referenceId.Length - 5);
				}
				if (referenceId.StartsWith("#")) {
					referenceId = referenceId.Substring(1);
				}
				
				// search in parent elements
				for (XmlNode node = element.ParentNode; node != null; node = node.ParentNode) {
					for (int a = 0; a < node.ChildNodes.Count; ++a) {
						if (node.ChildNodes[a].Name.Value == "clipPath") {
							string id = null;
							node.ChildNodes[a].Attributes.TryGetValue(idAttrName, out id);
							if (id == referenceId) {
								returnValue = node.ChildNodes[a];
								// A direct clipPath match ends the scan of this ancestor's
								// children at once, while a match inside defs only ends that defs
								// scan, so a later sibling can still replace it.
								break;
							}
						} else if (node.ChildNodes[a].Name.Value == "defs") {
							XmlNode defNode = node.ChildNodes[a];
							for (int b = 0; b < defNode.ChildNodes.Count; ++b) {
								string id = null;
								defNode.ChildNodes[b].Attributes.TryGetValue(idAttrName, out id);
								// The id is read before the name test, but only a clipPath is
								// taken; a defs child with the right id and another element name
								// is passed over.
								if (defNode.ChildNodes[b].Name.Value == "clipPath" && id == referenceId) {
									returnValue = defNode.ChildNodes[b];
									break;
								}
							}
						}
					}
					// The nearest ancestor that produced a match ends the walk, so inner
					// definitions shadow outer ones.
					if (returnValue != null) {
						break;
					}
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Starts each lookup with a fresh visited list, so separate calls do not share chain
		/// state.
		/// </summary>
		internal static XmlNode ResolveGradient(XmlNode element, XmlName attributeName)
		{
			return ResolveGradient(element, attributeName, new List<XmlNode>());
		}
		
		/// <summary>
		/// Finds the linearGradient or radialGradient named by the attribute, searching each
		/// ancestor's direct children and its defs as ResolveClipPath does, then follows xlink:href
		/// to a base gradient. visited holds each gradient already entered along the chain. A
		/// gradient seen before is returned as found without following its href, which ends loops
		/// such as g1 referring to g2 and g2 referring back to g1.
		/// </summary>
		private static XmlNode ResolveGradient(XmlNode element, XmlName attributeName, List<XmlNode> visited)
		{
			XmlNode returnValue = null;
			XmlName idAttrName = new XmlName("id");
			string referenceId = null;
			if (element.Attributes.TryGetValue(attributeName, out referenceId)) {
				if (referenceId.StartsWith("url(")) {
					referenceId = referenceId.Substring(4, referenceId.Length - 5);
				}
				if (referenceId.StartsWith("#")) {
					referenceId = referenceId.Substring(1);
				}
				
				// search in parent elements
				for (XmlNode node = element.ParentNode; node != null; node = node.ParentNode) {
					for (int a = 0; a < node.ChildNodes.Count; ++a) {
						if (node.ChildNodes[a].Name.Value == "linearGradient" || node.ChildNodes[a].Name.Value == "radialGradient") {
							string id = null;
							node.ChildNodes[a].Attributes.TryGetValue(idAttrName, out id);
							if (id == referenceId) {
								returnValue = node.ChildNodes[a];
								break;
							}
						} else if (node.ChildNodes[a].Name.Value == "defs") {
							XmlNode defNode = node.ChildNodes[a];
							for (int b = 0; b < defNode.ChildNodes.Count; ++b) {
								string id = null;
								defNode.ChildNodes[b].Attributes.TryGetValue(idAttrName, out id);
								if (defNode.ChildNodes[b].Name.Value == "linearGradient" || defNode.ChildNodes[b].Name.Value == "radialGradient") {
									if (id == referenceId) {
										returnValue = defNode.ChildNodes[b];
										break;
									}
								}
							}
						}
					}
					if (returnValue != null) {
						break;
					}
				}
			}
			
			// The result is the end of the href chain, not the gradient first referenced: the
			// referencing gradient's geometry attributes are copied onto the base node, whose
			// children then supply the stops. Example: fill=url(#g2), where g2 has x1=0.2 and
			// xlink:href=#g1 and g1 holds the stops, returns g1 with x1 set to 0.2.
			if (returnValue != null && !visited.Contains(returnValue)) {
				visited.Add(returnValue);
				// support for reference to other gradients
				XmlName hrefAttrName = new XmlName("xlink:href");
				if (returnValue.Attributes.ContainsKey(hrefAttrName)) {
					// The href is resolved from the found gradient itself, so the base gradient is
					// searched for from that gradient's parent upward.
					XmlNode node = ResolveGradient(returnValue, hrefAttrName, visited);
					if (node != null) {
						CopyAttributes(returnValue, node, new string[] {"gradientUnits", "x1", "y1", "x2", "y2", "cx", "cy", "r", "fx", "fy"});
					}
					// When the href does not resolve, node is null and the whole lookup returns
					// null instead of the referencing gradient.
					returnValue = node;
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Copies each listed attribute that source has onto target, overwriting target's value;
		/// names absent on source leave target's own value in place.
		/// </summary>
		static void CopyAttributes(XmlNode source, XmlNode target, string[] attributeNames)
		{
			for (int i = 0; i < attributeNames.Length; ++i) {
				XmlName name = new XmlName(attributeNames[i]);
				if (source.Attributes.ContainsKey(name)) {
					target.Attributes[name] = source.Attributes[name];
				}
			}
		}

		
		/// <summary>
		/// Resolves the attribute to a gradient and builds a pattern color for it inside
		/// boundingBox. defaultColor comes back when nothing resolves or the node found is neither
		/// gradient kind; CreatePenAndBrush passes null here, so an unresolved url paint draws
		/// nothing.
		/// </summary>
		internal static PdfColor GetGradientColor(XmlNode element, XmlName attributeName, PdfVisualRectangle boundingBox, PdfColor defaultColor)
		{
			PdfColor returnValue = defaultColor;

			XmlNode paintNode = ResolveGradient(element, attributeName);
			if (paintNode != null) {
				// The two names exclude each other, so at most one builder runs.
				if (paintNode.Name.Value == "linearGradient") {
					returnValue = CreateLinearGradientColor(paintNode, boundingBox);
				}
				if (paintNode.Name.Value == "radialGradient") {
					returnValue = CreateRadialGradientColor(paintNode, boundingBox);
				}
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Builds an axial shading from (x1,y1) to (x2,y2), with a default line from 0,0 to 1,0. In
		/// objectBoundingBox units, which also apply when gradientUnits is absent, values are
		/// fractions of the box: for Left 10, Top 20, Width 100 and Height 50, x1=0.25 gives 35 and
		/// y2=1 gives 70. Any other gradientUnits value leaves the coordinates as given.
		/// </summary>
		static PdfColor CreateLinearGradientColor(XmlNode gradient, PdfVisualRectangle boundingBox)
		{
			double x1 = GetLength(gradient, new XmlName("x1"), 0d);
			double y1 = GetLength(gradient, new XmlName("y1"), 0d);
			double x2 = GetLength(gradient, new XmlName("x2"), 1d);
			double y2 = GetLength(gradient, new XmlName("y2"), 0d);
			string gradientUnits = "objectBoundingBox";
			// TryGetValue sets gradientUnits to null when the attribute is missing, so the default
			// is put back here.
			if (!gradient.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits)) {
				gradientUnits = "objectBoundingBox";
			}
			if (gradientUnits == "objectBoundingBox") {
				x1 = boundingBox.Left + boundingBox.Width * x1;
				y1 = boundingBox.Top + boundingBox.Height * y1;
				x2 = boundingBox.Left + boundingBox.Width * x2;
				y2 = boundingBox.Top + boundingBox.Height * y2;
			}

			PdfFunction function = CreateGradientFunction(gradient);
			
			// ExtendStart and ExtendEnd carry the end colors past both points. The shading uses an
			// RGB color space, which fits the RGB stop colors that ParseColor yields.
			PdfAxialShading shading = new PdfAxialShading() {
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = function,
				StartPoint = new PdfPoint(x1, y1),
				EndPoint = new PdfPoint(x2, y2)
			};

			// The shading is wrapped in a shading pattern and a pattern color space;
			// CreatePenAndBrush tests for that color space type to pick a pattern pen or brush.
			var pattern = new PdfShadingPattern(shading);
			
			var colorSpace = new PdfPatternColorSpace(pattern);
			return new PdfPatternColor(colorSpace);
		}
		
		/// <summary>
		/// Builds a radial shading from a zero-radius circle at the focus (fx,fy) out to the circle
		/// at (cx,cy) with radius r. In bounding-box units the radius scales by the box width only,
		/// so a box 200 wide and 100 high with r=0.5 gives a radius of 100. Absent attributes give
		/// a center of 0,0, a radius of 0.5 and a focus of 1,1 before scaling.
		/// </summary>
		static PdfColor CreateRadialGradientColor(XmlNode gradient, PdfVisualRectangle boundingBox)
		{
			double cx = GetLength(gradient, new XmlName("cx"), 0d);
			double cy = GetLength(gradient, new XmlName("cy"), 0d);
			double r = GetLength(gradient, new XmlName("r"), 0.5d);
			double fx = GetLength(gradient, new XmlName("fx"), 1d);
			double fy = GetLength(gradient, new XmlName("fy"), 1d);
			string gradientUnits = "objectBoundingBox";
			if (!gradient.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradientUnits)) {
				gradientUnits = "objectBoundingBox";
			}
			if (gradientUnits == "objectBoundingBox") {
				cx = boundingBox.Left + boundingBox.Width * cx;
				cy = boundingBox.Top + boundingBox.Height * cy;
				r = boundingBox.Width * r;
				fx = boundingBox.Left + boundingBox.Width * fx;
				fy = boundingBox.Top + boundingBox.Height * fy;
			}

			PdfFunction function = CreateGradientFunction(gradient);
			
			// The start circle sits at the focus and the end circle is the outer one, so offset 0
			// colors the focus and offset 1 the rim.
			PdfRadialShading shading = new PdfRadialShading() {
				ExtendStart = true,
				ExtendEnd = true,
				ColorSpace = new PdfRgbColorSpace(),
				Function = function,
				StartCircleCenter = new PdfPoint(fx, fy),
				StartCircleRadius = 0,
				EndCircleCenter = new PdfPoint(cx, cy),
				EndCircleRadius = r
			};

			var pattern = new PdfShadingPattern(shading);
			
			var colorSpace = new PdfPatternColorSpace(pattern);
			return new PdfPatternColor(colorSpace);
		}
			

		
		/// <summary>
		/// Builds the color function from the gradient's children in document order. Each child
		/// gives an offset, with a percentage divided by 100, and a stop-color that defaults to
		/// black; the lists are then padded so they run from 0 to 1. The gradient needs at least
		/// one child, since offsets[0] throws on an empty list.
		/// </summary>
		static PdfFunction CreateGradientFunction(XmlNode gradient)
		{
			PdfFunction function = null;
			
			List<double> offsets = new List<double>();
			List<PdfColor> colors = new List<PdfColor>();
			bool isPercentage = false;
			int numChildren = gradient.ChildNodes.Count;
			// Every child node counts as a stop whatever its name; a child without offset or
			// stop-color gets 0 and black.
			for (int t = 0; t < numChildren; ++t) {
				XmlNode child = gradient.ChildNodes[t];
				// GetLength resets isPercentage for each child, so one stop's percent sign does
				// not carry over to the next stop.
				double offset = GetLength(child, new XmlName("offset"), 0d, out isPercentage);
				if (isPercentage) {
					// Example: offset 50% parses to 50 and becomes 0.5, while offset 0.5 stays
					// 0.5.
					offset /= 100;
				}
				offsets.Add(offset);
				
				PdfColor color = GetColor(child, new XmlName("stop-color"), PdfRgbColor.Black);
				colors.Add(color);
			}
			
			// Padding repeats the first and last colors so the function covers 0 to 1. Example:
			// stops at 0.2 red and 0.8 blue become 0 red, 0.2 red, 0.8 blue and 1 blue, four
			// entries, which takes the stitching branch.
			if (offsets[0] > 0) {
				offsets.Insert(0, 0);
				colors.Insert(0, colors[0]);
			}
			if (offsets[offsets.Count - 1] < 1) {
				offsets.Add(1);
				colors.Add(colors[colors.Count - 1]);
			}
			
			
			// Two entries give one linear blend from the first color to the second, for example
			// stops at 0 and 1, or a single stop at 0 padded with a copy at 1.
			if (offsets.Count == 2) {
				function = new PdfExponentialFunction() {
					Exponent = 1d,
					Domain = new double[] {0d, 1d},
					C0 = colors[0].ComponentValues,
					C1 = colors[1].ComponentValues
				};
			} else {
				// Three or more entries give one linear piece between each pair of neighbouring
				// colors, stitched over the domain 0 to 1.
				PdfStitchingFunction stitchingFunction = new PdfStitchingFunction() {
					Domain = new double[] {0d, 1d}
				};
	
				// Each piece gets an Encode pair of 0 and 1, so it maps its subrange onto its full
				// domain and blends completely from its left color to its right color.
				List<double> encodes = new List<double>();
				for (int a = 0; a < colors.Count - 1; ++a) {
					var func = new PdfExponentialFunction() {
						Exponent = 1,
						Domain = new double[] {0d, 1d},
						C0 = colors[a].ComponentValues,
						C1 = colors[a + 1].ComponentValues
					};
				
					stitchingFunction.Functions.Add(func);
					encodes.Add(0);
					encodes.Add(1);
				}
				
				stitchingFunction.Encode = encodes.ToArray();
				
				// Bounds are the inner breakpoints only: offsets 0, 0.2, 0.8 and 1 give Bounds 0.2
				// and 0.8, one fewer than the three pieces, as a stitching function requires.
				offsets.RemoveAt(offsets.Count - 1);
				offsets.RemoveAt(0);
				stitchingFunction.Bounds = offsets.ToArray();
	
				function = stitchingFunction;
			}

			return function;
		}
		
		
		/// <summary>
		/// Builds the pen and brush for an element from its stroke and fill properties, each found
		/// through GetInheritedProperty so a value may come from the element, its style, the Css
		/// map or an ancestor. boundingBox is used only for gradient paints. pen is null when there
		/// is no stroke color or the width is 0; brush is null when fill is none, a url paint does
		/// not resolve, or fill-opacity is exactly 0.
		/// </summary>
		internal static void CreatePenAndBrush(XmlNode element, XmlName strokeName, XmlName fillName, PdfVisualRectangle boundingBox, out PdfPen pen, out PdfBrush brush)
		{
			PdfColor stroke = null;
			
			string strokeString = GetInheritedProperty(element, strokeName);
			// A url value is resolved through GetGradientColor from the attribute on element
			// itself.
			if (strokeString.StartsWith("url")) {
				stroke = GetGradientColor(element, strokeName, boundingBox, null);
			} else {
				// Plain values go through ParseColor with a null default, so an absent stroke,
				// none or an unrecognised name gives no pen.
				stroke = ParseColor(strokeString, null);
			}
			
			
			string strokeWidthString = GetInheritedProperty(element, new XmlName("stroke-width"));
			double strokeWidth = 1;
			if (strokeWidthString.Length > 0) {
				// ParseLength converts units, so 2mm gives about 5.67; a width that does not parse
				// gives 0, which suppresses the pen below.
				strokeWidth = ParseLength(strokeWidthString, strokeWidth);
			}
			
			// Missing or unrecognised stroke-linecap and stroke-linejoin values keep the defaults
			// set here, flat caps and miter joins; butt maps to flat.
			string strokeLinecap = GetInheritedProperty(element, new XmlName("stroke-linecap"));
			PdfLineCap lineCap = PdfLineCap.Flat;
			if (strokeLinecap.Length > 0) {
				lineCap = ParseLineCap(strokeLinecap, lineCap);
			}
			
			string strokeLinejoin = GetInheritedProperty(element, new XmlName("stroke-linejoin"));
			PdfLineJoin lineJoin = PdfLineJoin.Miter;
			if (strokeLinejoin.Length > 0) {
				lineJoin = ParseLineJoin(strokeLinejoin, lineJoin);
			}
			
			string strokeDashOffset = GetInheritedProperty(element, new XmlName("stroke-dashoffset"));
			double dashOffset = 0;
			if (strokeDashOffset.Length > 0) {
				// A dash offset that does not parse becomes 0; units are not stripped here, so 5px
				// gives 0.
				double.TryParse(strokeDashOffset, NumberStyles.Float, CultureInfo.InvariantCulture, out dashOffset);
			}
			
			string strokeDashArray = GetInheritedProperty(element, new XmlName("stroke-dasharray"));
			double[] dashArray = null;
			if (strokeDashArray.Length > 0) {
				List<double> dashes = new List<double>(8);
				// Only commas separate dash entries, and entries that do not parse are dropped:
				// 5,3 gives 5 and 3, while 5 3 is one unparseable entry and leaves an empty array,
				// not null.
				string[] dashStrings = strokeDashArray.Split(',');
				double dashValue = 0;
				for (int b = 0; b < dashStrings.Length; ++b) {
					if (double.TryParse(dashStrings[b], NumberStyles.Float, CultureInfo.InvariantCulture, out dashValue)) {
						dashes.Add(dashValue);
					}
				}
				dashArray = dashes.ToArray();
			}
			
			
			
			PdfColor fill = PdfRgbColor.Black;
			string fillString = GetInheritedProperty(element, fillName);
			if (fillString.StartsWith("url")) {
				fill = GetGradientColor(element, fillName, boundingBox, null);
			} else {
				// An absent fill yields the empty string, which ParseColor maps to the black
				// default; an unrecognised name is black as well, while none gives null.
				fill = ParseColor(fillString, PdfRgbColor.Black);
			}
			
			string fillOpacityString = GetInheritedProperty(element, new XmlName("fill-opacity"));
			double fillOpacity = 1;
			if (fillOpacityString.Length > 0) {
				if (!double.TryParse(fillOpacityString, NumberStyles.Float, CultureInfo.InvariantCulture, out fillOpacity)) {
					fillOpacity = 1;
				}
			}
			
			// Only a fill-opacity of exactly 0 changes anything here, by removing the brush; a
			// value that does not parse counts as 1.
			if (fillOpacity == 0) {
				fill = null;
			}
			
			// Pattern colors from gradients need the pattern brush and pen types and other colors
			// use the plain ones. The casts hold because the only Pattern-space colors built in
			// this class are the PdfPatternColor values returned for gradients.
			brush = fill != null ? (fill.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fill) : new PdfPatternBrush(fill as PdfPatternColor)) : null;
			pen = stroke != null && strokeWidth != 0 ? (stroke.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(stroke, strokeWidth) : new PdfPatternPen(stroke as PdfPatternColor, strokeWidth)) : null;
			
			// Line style is set only when a pen exists; dashArray stays null when no
			// stroke-dasharray was found.
			if (pen != null) {
				pen.LineCap = lineCap;
				pen.LineJoin = lineJoin;
				pen.DashOffset = dashOffset;
				pen.DashPattern = dashArray;
			}
		}
		
		/// <summary>
		/// Maps a stroke-linecap keyword to a PDF cap. butt and unknown values return the lineCap
		/// passed in, so the caller's default decides them. Matching is exact and case-sensitive.
		/// </summary>
		internal static PdfLineCap ParseLineCap(string value, PdfLineCap lineCap)
		{
			switch (value) {
				case "butt":
				break;
				case "round":
					lineCap = PdfLineCap.Round;
				break;
				case "square":
					lineCap = PdfLineCap.Square;
				break;
			}
			return lineCap;
		}
		
		/// <summary>
		/// Maps a stroke-linejoin keyword to a PDF join. miter and unknown values return the
		/// lineJoin passed in; matching is exact and case-sensitive.
		/// </summary>
		internal static PdfLineJoin ParseLineJoin(string value, PdfLineJoin lineJoin)
		{
			switch (value) {
				case "miter":
				break;
				case "round":
					lineJoin = PdfLineJoin.Round;
				break;
				case "bevel":
					lineJoin = PdfLineJoin.Bevel;
				break;
			}
			return lineJoin;
		}
		
		/// <summary>
		/// Delegates with a default of 0 and drops the percentage flag, so text that does not parse
		/// gives 0 whatever defaultValue holds.
		/// </summary>
		internal static double ParseLength(string value, double defaultValue)
		{
			bool isPercentage;
			return ParseLength(value, 0, out isPercentage);
		}
		
		/// <summary>
		/// Strips a trailing % (setting isPercentage), then one unit suffix, and scales to points:
		/// cm by 72/2.54, mm by 72/25.4 and in by 72, while pt, px and em are taken at face value.
		/// Example: 1.5in gives 108, and 20% gives 20 with isPercentage true, leaving the division
		/// by 100 to callers that need it.
		/// </summary>
		internal static double ParseLength(string value, double defaultValue, out bool isPercentage)
		{
			isPercentage = false;
			
			double returnValue = defaultValue;
			
			double multiplier = 1;

			// Trimming first keeps surrounding spaces from hiding the % or unit suffix.
			value = value.Trim();
			if (value.EndsWith("%")) {
				isPercentage = true;
				value = value.Substring(0, value.Length - 1);
			}
			if (value.EndsWith("cm")) {
				multiplier = 28.346456692913385;
				value = value.Substring(0, value.Length - 2);
			} else if (value.EndsWith("mm")) {
				multiplier = 2.834645669291339;
				value = value.Substring(0, value.Length - 2);
			} else if (value.EndsWith("in")) {
				multiplier = 72d;
				value = value.Substring(0, value.Length - 2);
			} else if (value.EndsWith("pt") || value.EndsWith("px") || value.EndsWith("em")) {
				value = value.Substring(0, value.Length - 2);
			}
			
			// On failure TryParse stores 0, so text such as auto returns 0 times the multiplier
			// rather than defaultValue.
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out returnValue);
			
			return  returnValue * multiplier;
		}
		
		/// <summary>
		/// Same lookup as the overload below, with the percentage flag discarded.
		/// </summary>
		internal static double GetLength(XmlNode element, XmlName attributeName, double defaultValue)
		{
			bool isPercentage;
			return GetLength(element, attributeName, defaultValue, out isPercentage);
		}
		
		/// <summary>
		/// Returns defaultValue only when the attribute is absent; a value that is present but does
		/// not parse goes through ParseLength and gives 0.
		/// </summary>
		internal static double GetLength(XmlNode element, XmlName attributeName, double defaultValue, out bool isPercentage)
		{
			isPercentage = false;
			double returnValue = defaultValue;
			string value = null;
			if (element.Attributes.TryGetValue(attributeName, out value)) {
				returnValue = ParseLength(value, defaultValue, out isPercentage);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Returns defaultColor when the attribute is absent; a present value goes to ParseColor
		/// with the same default, so none yields null.
		/// </summary>
		internal static PdfColor GetColor(XmlNode element, XmlName attributeName, PdfColor defaultColor)
		{
			PdfColor returnValue = defaultColor;
			string colorString = null;
			if (element.Attributes.TryGetValue(attributeName, out colorString)) {
				returnValue = ParseColor(colorString, returnValue);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Parses an SVG color string into an RGB color: none gives null, the empty string gives
		/// defaultColor, and other text is tried as hex, then rgb(...), then a color keyword.
		/// Anything else returns defaultColor, including capitalised names, since the comparisons
		/// are case-sensitive.
		/// </summary>
		internal static PdfColor ParseColor(string value, PdfColor defaultColor)
		{
			PdfColor returnValue = defaultColor;
			value = value.Trim();
			if (value == "none") {
				returnValue = null;
			} else if (value != "") {
				if (value.StartsWith("#")) {
					int red = 0;
					int green = 0;
					int blue = 0;
					// Seven characters (#rrggbb) use two hex digits per channel and any other
					// length uses one. A # value shorter than four characters makes Substring
					// throw ArgumentOutOfRangeException.
					int numCharsInComponent = value.Length == 7 ? 2 : 1;
					// A digit group that does not parse leaves its channel at 0.
					int.TryParse(value.Substring(1, numCharsInComponent), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red);
					int.TryParse(value.Substring(1 + numCharsInComponent, numCharsInComponent), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green);
					int.TryParse(value.Substring(1 + 2 * numCharsInComponent, numCharsInComponent), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue);
					if (numCharsInComponent == 1) {
						// A one-digit channel d expands to d*16+d, so #f80 gives 255, 136 and 0.
						red = red * 16 + red;
						green = green * 16 + green;
						blue = blue * 16 + blue;
					}
					returnValue = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
				} else if (value.StartsWith("rgb")) {
					// Drops the rgb prefix and all parentheses and splits on commas. Exactly three
					// parts are needed, otherwise defaultColor is returned. Parts are read as
					// integers, so a percentage part fails and becomes 0.
					value = value.Substring(3);
					value = value.Replace("(", "");
					value = value.Replace(")", "");
					string[] parts = value.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 3) {
						int red = 0;
						int green = 0;
						int blue = 0;
						int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out red);
						int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out green);
						int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out blue);
						// The byte casts keep only the low eight bits under C#'s default unchecked
						// conversion, so 300 becomes 44.
						returnValue = new PdfRgbColor((byte)red, (byte)green, (byte)blue);
					}
				} else if (value == "aliceblue") {
					returnValue = new PdfRgbColor(240, 248, 255);
				} else if (value == "antiquewhite") {
					returnValue = new PdfRgbColor(250, 235, 215);
				} else if (value == "aqua") {
					returnValue = new PdfRgbColor(0, 255, 255);
				} else if (value == "aquamarine") {
					returnValue = new PdfRgbColor(127, 255, 212);
				} else if (value == "azure") {
					returnValue = new PdfRgbColor(240, 255, 255);
				} else if (value == "beige") {
					returnValue = new PdfRgbColor(245, 245, 220);
				} else if (value == "bisque") {
					returnValue = new PdfRgbColor(255, 228, 196);
				} else if (value == "black") {
					returnValue = new PdfRgbColor(0, 0, 0);
				} else if (value == "blanchedalmond") {
					returnValue = new PdfRgbColor(255, 235, 205);
				} else if (value == "blue") {
					returnValue = new PdfRgbColor(0, 0, 255);
				} else if (value == "blueviolet") {
					returnValue = new PdfRgbColor(138, 43, 226);
				} else if (value == "brown") {
					returnValue = new PdfRgbColor(165, 42, 42);
				} else if (value == "burlywood") {
					returnValue = new PdfRgbColor(222, 184, 135);
				} else if (value == "cadetblue") {
					returnValue = new PdfRgbColor(95, 158, 160);
				} else if (value == "chartreuse") {
					returnValue = new PdfRgbColor(127, 255, 0);
				} else if (value == "chocolate") {
					returnValue = new PdfRgbColor(210, 105, 30);
				} else if (value == "coral") {
					returnValue = new PdfRgbColor(255, 127, 80);
				} else if (value == "cornflowerblue") {
					returnValue = new PdfRgbColor(100, 149, 237);
				} else if (value == "cornsilk") {
					returnValue = new PdfRgbColor(255, 248, 220);
				} else if (value == "crimson") {
					returnValue = new PdfRgbColor(220, 20, 60);
				} else if (value == "cyan") {
					returnValue = new PdfRgbColor(0, 255, 255);
				} else if (value == "darkblue") {
					returnValue = new PdfRgbColor(0, 0, 139);
				} else if (value == "darkcyan") {
					returnValue = new PdfRgbColor(0, 139, 139);
				} else if (value == "darkgoldenrod") {
					returnValue = new PdfRgbColor(184, 134, 11);
				} else if (value == "darkgray") {
					returnValue = new PdfRgbColor(169, 169, 169);
				} else if (value == "darkgreen") {
					returnValue = new PdfRgbColor(0, 100, 0);
				} else if (value == "darkgrey") {
					returnValue = new PdfRgbColor(169, 169, 169);
				} else if (value == "darkkhaki") {
					returnValue = new PdfRgbColor(189, 183, 107);
				} else if (value == "darkmagenta") {
					returnValue = new PdfRgbColor(139, 0, 139);
				} else if (value == "darkolivegreen") {
					returnValue = new PdfRgbColor(85, 107, 47);
				} else if (value == "darkorange") {
					returnValue = new PdfRgbColor(255, 140, 0);
				} else if (value == "darkorchid") {
					returnValue = new PdfRgbColor(153, 50, 204);
				} else if (value == "darkred") {
					returnValue = new PdfRgbColor(139, 0, 0);
				} else if (value == "darksalmon") {
					returnValue = new PdfRgbColor(233, 150, 122);
				} else if (value == "darkseagreen") {
					returnValue = new PdfRgbColor(143, 188, 143);
				} else if (value == "darkslateblue") {
					returnValue = new PdfRgbColor(72, 61, 139);
				} else if (value == "darkslategray") {
					returnValue = new PdfRgbColor(47, 79, 79);
				} else if (value == "darkslategrey") {
					returnValue = new PdfRgbColor(47, 79, 79);
				} else if (value == "darkturquoise") {
					returnValue = new PdfRgbColor(0, 206, 209);
				} else if (value == "darkviolet") {
					returnValue = new PdfRgbColor(148, 0, 211);
				} else if (value == "deeppink") {
					returnValue = new PdfRgbColor(255, 20, 147);
				} else if (value == "deepskyblue") {
					returnValue = new PdfRgbColor(0, 191, 255);
				} else if (value == "dimgray") {
					returnValue = new PdfRgbColor(105, 105, 105);
				} else if (value == "dimgrey") {
					returnValue = new PdfRgbColor(105, 105, 105);
				} else if (value == "dodgerblue") {
					returnValue = new PdfRgbColor(30, 144, 255);
				} else if (value == "firebrick") {
					returnValue = new PdfRgbColor(178, 34, 34);
				} else if (value == "floralwhite") {
					returnValue = new PdfRgbColor(255, 250, 240);
				} else if (value == "forestgreen") {
					returnValue = new PdfRgbColor(34, 139, 34);
				} else if (value == "fuchsia") {
					returnValue = new PdfRgbColor(255, 0, 255);
				} else if (value == "gainsboro") {
					returnValue = new PdfRgbColor(220, 220, 220);
				} else if (value == "ghostwhite") {
					returnValue = new PdfRgbColor(248, 248, 255);
				} else if (value == "gold") {
					returnValue = new PdfRgbColor(255, 215, 0);
				} else if (value == "goldenrod") {
					returnValue = new PdfRgbColor(218, 165, 32);
				} else if (value == "gray") {
					returnValue = new PdfRgbColor(128, 128, 128);
				} else if (value == "green") {
					returnValue = new PdfRgbColor(0, 128, 0);
				} else if (value == "greenyellow") {
					returnValue = new PdfRgbColor(173, 255, 47);
				} else if (value == "grey") {
					returnValue = new PdfRgbColor(128, 128, 128);
				} else if (value == "honeydew") {
					returnValue = new PdfRgbColor(240, 255, 240);
				} else if (value == "hotpink") {
					returnValue = new PdfRgbColor(255, 105, 180);
				} else if (value == "indianred") {
					returnValue = new PdfRgbColor(205, 92, 92);
				} else if (value == "indigo") {
					returnValue = new PdfRgbColor(75, 0, 130);
				} else if (value == "ivory") {
					returnValue = new PdfRgbColor(255, 255, 240);
				} else if (value == "khaki") {
					returnValue = new PdfRgbColor(240, 230, 140);
				} else if (value == "lavender") {
					returnValue = new PdfRgbColor(230, 230, 250);
				} else if (value == "lavenderblush") {
					returnValue = new PdfRgbColor(255, 240, 245);
				} else if (value == "lawngreen") {
					returnValue = new PdfRgbColor(124, 252, 0);
				} else if (value == "lemonchiffon") {
					returnValue = new PdfRgbColor(255, 250, 205);
				} else if (value == "lightblue") {
					returnValue = new PdfRgbColor(173, 216, 230);
				} else if (value == "lightcoral") {
					returnValue = new PdfRgbColor(240, 128, 128);
				} else if (value == "lightcyan") {
					returnValue = new PdfRgbColor(224, 255, 255);
				} else if (value == "lightgoldenrodyellow") {
					returnValue = new PdfRgbColor(250, 250, 210);
				} else if (value == "lightgray") {
					returnValue = new PdfRgbColor(211, 211, 211);
				} else if (value == "lightgreen") {
					returnValue = new PdfRgbColor(144, 238, 144);
				} else if (value == "lightgrey") {
					returnValue = new PdfRgbColor(211, 211, 211);
				} else if (value == "lightpink") {
					returnValue = new PdfRgbColor(255, 182, 193);
				} else if (value == "lightsalmon") {
					returnValue = new PdfRgbColor(255, 160, 122);
				} else if (value == "lightseagreen") {
					returnValue = new PdfRgbColor(32, 178, 170);
				} else if (value == "lightskyblue") {
					returnValue = new PdfRgbColor(135, 206, 250);
				} else if (value == "lightslategray") {
					returnValue = new PdfRgbColor(119, 136, 153);
				} else if (value == "lightslategrey") {
					returnValue = new PdfRgbColor(119, 136, 153);
				} else if (value == "lightsteelblue") {
					returnValue = new PdfRgbColor(176, 196, 222);
				} else if (value == "lightyellow") {
					returnValue = new PdfRgbColor(255, 255, 224);
				} else if (value == "lime") {
					returnValue = new PdfRgbColor(0, 255, 0);
				} else if (value == "limegreen") {
					returnValue = new PdfRgbColor(50, 205, 50);
				} else if (value == "linen") {
					returnValue = new PdfRgbColor(250, 240, 230);
				} else if (value == "magenta") {
					returnValue = new PdfRgbColor(255, 0, 255);
				} else if (value == "maroon") {
					returnValue = new PdfRgbColor(128, 0, 0);
				} else if (value == "mediumaquamarine") {
					returnValue = new PdfRgbColor(102, 205, 170);
				} else if (value == "mediumblue") {
					returnValue = new PdfRgbColor(0, 0, 205);
				} else if (value == "mediumorchid") {
					returnValue = new PdfRgbColor(186, 85, 211);
				} else if (value == "mediumpurple") {
					returnValue = new PdfRgbColor(147, 112, 219);
				} else if (value == "mediumseagreen") {
					returnValue = new PdfRgbColor(60, 179, 113);
				} else if (value == "mediumslateblue") {
					returnValue = new PdfRgbColor(123, 104, 238);
				} else if (value == "mediumspringgreen") {
					returnValue = new PdfRgbColor(0, 250, 154);
				} else if (value == "mediumturquoise") {
					returnValue = new PdfRgbColor(72, 209, 204);
				} else if (value == "mediumvioletred") {
					returnValue = new PdfRgbColor(199, 21, 133);
				} else if (value == "midnightblue") {
					returnValue = new PdfRgbColor(25, 25, 112);
				} else if (value == "mintcream") {
					returnValue = new PdfRgbColor(245, 255, 250);
				} else if (value == "mistyrose") {
					returnValue = new PdfRgbColor(255, 228, 225);
				} else if (value == "moccasin") {
					returnValue = new PdfRgbColor(255, 228, 181);
				} else if (value == "navajowhite") {
					returnValue = new PdfRgbColor(255, 222, 173);
				} else if (value == "navy") {
					returnValue = new PdfRgbColor(0, 0, 128);
				} else if (value == "oldlace") {
					returnValue = new PdfRgbColor(253, 245, 230);
				} else if (value == "olive") {
					returnValue = new PdfRgbColor(128, 128, 0);
				} else if (value == "olivedrab") {
					returnValue = new PdfRgbColor(107, 142, 35);
				} else if (value == "orange") {
					returnValue = new PdfRgbColor(255, 165, 0);
				} else if (value == "orangered") {
					returnValue = new PdfRgbColor(255, 69, 0);
				} else if (value == "orchid") {
					returnValue = new PdfRgbColor(218, 112, 214);
				} else if (value == "palegoldenrod") {
					returnValue = new PdfRgbColor(238, 232, 170);
				} else if (value == "palegreen") {
					returnValue = new PdfRgbColor(152, 251, 152);
				} else if (value == "paleturquoise") {
					returnValue = new PdfRgbColor(175, 238, 238);
				} else if (value == "palevioletred") {
					returnValue = new PdfRgbColor(219, 112, 147);
				} else if (value == "papayawhip") {
					returnValue = new PdfRgbColor(255, 239, 213);
				} else if (value == "peachpuff") {
					returnValue = new PdfRgbColor(255, 218, 185);
				} else if (value == "peru") {
					returnValue = new PdfRgbColor(205, 133, 63);
				} else if (value == "pink") {
					returnValue = new PdfRgbColor(255, 192, 203);
				} else if (value == "plum") {
					returnValue = new PdfRgbColor(221, 160, 221);
				} else if (value == "powderblue") {
					returnValue = new PdfRgbColor(176, 224, 230);
				} else if (value == "purple") {
					returnValue = new PdfRgbColor(128, 0, 128);
				} else if (value == "red") {
					returnValue = new PdfRgbColor(255, 0, 0);
				} else if (value == "rosybrown") {
					returnValue = new PdfRgbColor(188, 143, 143);
				} else if (value == "royalblue") {
					returnValue = new PdfRgbColor(65, 105, 225);
				} else if (value == "saddlebrown") {
					returnValue = new PdfRgbColor(139, 69, 19);
				} else if (value == "salmon") {
					returnValue = new PdfRgbColor(250, 128, 114);
				} else if (value == "sandybrown") {
					returnValue = new PdfRgbColor(244, 164, 96);
				} else if (value == "seagreen") {
					returnValue = new PdfRgbColor(46, 139, 87);
				} else if (value == "seashell") {
					returnValue = new PdfRgbColor(255, 245, 238);
				} else if (value == "sienna") {
					returnValue = new PdfRgbColor(160, 82, 45);
				} else if (value == "silver") {
					returnValue = new PdfRgbColor(192, 192, 192);
				} else if (value == "skyblue") {
					returnValue = new PdfRgbColor(135, 206, 235);
				} else if (value == "slateblue") {
					returnValue = new PdfRgbColor(106, 90, 205);
				} else if (value == "slategray") {
					returnValue = new PdfRgbColor(112, 128, 144);
				} else if (value == "slategrey") {
					returnValue = new PdfRgbColor(112, 128, 144);
				} else if (value == "snow") {
					returnValue = new PdfRgbColor(255, 250, 250);
				} else if (value == "springgreen") {
					returnValue = new PdfRgbColor(0, 255, 127);
				} else if (value == "steelblue") {
					returnValue = new PdfRgbColor(70, 130, 180);
				} else if (value == "tan") {
					returnValue = new PdfRgbColor(210, 180, 140);
				} else if (value == "teal") {
					returnValue = new PdfRgbColor(0, 128, 128);
				} else if (value == "thistle") {
					returnValue = new PdfRgbColor(216, 191, 216);
				} else if (value == "tomato") {
					returnValue = new PdfRgbColor(255, 99, 71);
				} else if (value == "turquoise") {
					returnValue = new PdfRgbColor(64, 224, 208);
				} else if (value == "violet") {
					returnValue = new PdfRgbColor(238, 130, 238);
				} else if (value == "wheat") {
					returnValue = new PdfRgbColor(245, 222, 179);
				} else if (value == "white") {
					returnValue = new PdfRgbColor(255, 255, 255);
				} else if (value == "whitesmoke") {
					returnValue = new PdfRgbColor(245, 245, 245);
				} else if (value == "yellow") {
					returnValue = new PdfRgbColor(255, 255, 0);
				} else if (value == "yellowgreen") {
					returnValue = new PdfRgbColor(154, 205, 50);
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Splits inline style text such as fill:red; stroke:blue into a map from fill to red and
		/// from stroke to blue, trimming names and values. A later duplicate name overwrites an
		/// earlier one, and empty entries, such as the one after a trailing semicolon, are skipped.
		/// An entry with a name and no colon makes parts[1] throw IndexOutOfRangeException, and a
		/// value containing a colon keeps only the text before that colon.
		/// </summary>
		internal static Dictionary<string, string> ParseStyle(string style)
		{
			Dictionary<string, string> returnValue = new Dictionary<string, string>();
			var entries = style.Split(new char[]{';'});
			string name = "";
			for (int i = 0; i < entries.Length; ++i) {
				var parts = entries[i].Split(new char[]{':'});
				name = parts[0].Trim();
				if (name != "") {
					returnValue[name] = parts[1].Trim();
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Parses an SVG transform list into one matrix, or returns null when the attribute is
		/// absent. Splitting on parentheses yields alternating names and argument text:
		/// translate(10,20) rotate(45) gives translate, 10,20, rotate and 45. Each pair is applied
		/// in turn to the same matrix, and names not handled here are skipped.
		/// </summary>
		internal static PdfMatrix GetTransform(XmlNode element, XmlName attributeName)
		{
			PdfMatrix returnValue = null;
			string transformString = null;
			if (element.Attributes.TryGetValue(attributeName, out transformString)) {
				returnValue = new PdfMatrix();
				string[] parts = transformString.Split(new char[]{'(', ')'}, StringSplitOptions.RemoveEmptyEntries);
				// Stepping by two keeps names at even indexes; the Length - 1 bound leaves out a
				// trailing name with no argument text after it.
				for (int i = 0; i < parts.Length - 1; i += 2) {
					string transformation = parts[i].Trim();
					if (transformation == "translate") {
						string[] translateValues = parts[i + 1].Trim().Split(new char[]{' ', ','}, StringSplitOptions.RemoveEmptyEntries);
						double val = 0;
						// translate with one value uses 0 for y; blank arguments such as
						// translate( ) leave the array empty and indexing it throws
						// IndexOutOfRangeException.
						double.TryParse(translateValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val);
						double y = 0;
						if (translateValues.Length > 1) {
							double.TryParse(translateValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
						}
						returnValue.Translate(val, y);
					} else if (transformation == "rotate") {
						string[] rotateValues = parts[i + 1].Trim().Split(new char[]{' ', ','}, StringSplitOptions.RemoveEmptyEntries);
						double rotateValue = 0;
						if (rotateValues.Length > 0) {
							double.TryParse(rotateValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out rotateValue);
						}
						// A rotate with a centre point turns about that point instead of the origin.
						if (rotateValues.Length > 2) {
							// Reached only with at least three values; a rotate with two values
							// takes the else branch and turns about the origin.
							double rotateX = 0;
							double.TryParse(rotateValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out rotateX);
							double rotateY = 0;
							double.TryParse(rotateValues[2], NumberStyles.Float, CultureInfo.InvariantCulture, out rotateY);
							returnValue.Translate(rotateX, rotateY);
							returnValue.Rotate(rotateValue);
							returnValue.Translate(-rotateX, -rotateY);
						} else {
							returnValue.Rotate(rotateValue);
						}
					} else if (transformation == "scale") {
						string[] scaleValues = parts[i + 1].Trim().Split(new char[]{' ', ','}, StringSplitOptions.RemoveEmptyEntries);
						double val = 0;
						double.TryParse(scaleValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val);
						// One scale value applies to both axes, so scale(2) equals scale(2,2).
						double scaleY = val;
						if (scaleValues.Length > 1) {
							double.TryParse(scaleValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scaleY);
						}
						returnValue.Scale(val, scaleY);
					} else if (transformation == "matrix") {
						// matrix needs six numbers, a b c d e f; with fewer, the indexing throws
						// IndexOutOfRangeException.
						string[] matrixValues = parts[i + 1].Trim().Split(new char[]{' ', ','}, StringSplitOptions.RemoveEmptyEntries);
						double val1 = 0;
						double.TryParse(matrixValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out val1);
						double val2 = 0;
						double.TryParse(matrixValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out val2);
						double val3 = 0;
						double.TryParse(matrixValues[2], NumberStyles.Float, CultureInfo.InvariantCulture, out val3);
						double val4 = 0;
						double.TryParse(matrixValues[3], NumberStyles.Float, CultureInfo.InvariantCulture, out val4);
						double val5 = 0;
						double.TryParse(matrixValues[4], NumberStyles.Float, CultureInfo.InvariantCulture, out val5);
						double val6 = 0;
						double.TryParse(matrixValues[5], NumberStyles.Float, CultureInfo.InvariantCulture, out val6);
						returnValue.Multiply(new PdfMatrix(val1, val2, val3, val4, val5, val6));
					}
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Finds a presentation property's value for an element, walking from the element up
		/// through its ancestors and returning the first value found, or the empty string. At each
		/// node the sources rank as: the attribute, the node's Style map, the Css rule for its
		/// class, then the Css rule for its element name; the first source to supply a name keeps
		/// it. Example: a rect with fill=red inside a g with style fill:blue gives red, and without
		/// the rect's fill the walk reaches the g and gives blue.
		/// </summary>
		internal static string GetInheritedProperty(XmlNode element, XmlName propertyName)
		{
			string returnValue = "";
			Dictionary<string, string> attrs = new Dictionary<string, string>();
			XmlName className = new XmlName("class");
			for (XmlNode node = element; node != null; node = node.ParentNode) {
				// returnValue doubles as an out target. When no node has the property, the last
				// TryGetValue leaves it null, and the check after the loop turns that into the
				// empty string.
				if (node.Attributes.TryGetValue(propertyName, out returnValue)) {
					attrs[propertyName.Value] = returnValue;
				}
				if (node.Style != null) {
					foreach (var pair in node.Style) {
						if (!attrs.ContainsKey(pair.Key)) {
							attrs[pair.Key] = pair.Value;
						}
					}
				}
				// Css is keyed by selector text, a dot plus the class name or a bare element name;
				// the whole class attribute is used as one selector, spaces included.
				if (node.Document.Css != null) {
					string nameClass = null;
					if (node.Attributes.TryGetValue(className, out nameClass)) {
						if (node.Document.Css.ContainsKey("." + nameClass)) {
							Dictionary<string, string> style = node.Document.Css["." + nameClass];
							foreach (var pair in style) {
								if (!attrs.ContainsKey(pair.Key)) {
									attrs[pair.Key] = pair.Value;
								}
							}
						}
					}
					if (node.Document.Css.ContainsKey(node.Name.Value)) {
						Dictionary<string, string> style = node.Document.Css[node.Name.Value];
						foreach (var pair in style) {
							if (!attrs.ContainsKey(pair.Key)) {
								attrs[pair.Key] = pair.Value;
							}
						}
					}
				}

				// The value found at the nearest node ends the walk, so a value set on the element
				// overrides any ancestor's.
				if (attrs.TryGetValue(propertyName.Value, out returnValue)) {
					break;
				}
			}
			if (returnValue == null) {
				returnValue = "";
			}
			return returnValue;
		}
		


		
		/// <summary>
		/// Converts an SVG elliptical arc, given by its endpoints, radii, x-axis rotation in
		/// degrees and the large-arc and sweep flags, into center form. It rotates the half chord
		/// into the ellipse's frame, enlarges radii that cannot span the chord, solves for the
		/// center and then measures the start and sweep angles from vectors to both endpoints.
		/// Coincident endpoints or a zero radius cause a division by zero and NaN results.
		/// </summary>
		internal static double[] ConvertArcToCenter(PdfPoint start, PdfPoint end, double rx, double ry, double rotation, bool largeArc, bool sweep)
		{
			double[] returnValue = new double[6];
			
			double cpx = start.X;
			double cpy = start.Y;
			double cx = end.X;
			double cy = end.Y;
			
			double halfDx = (cpx - cx) / 2;
			double halfDy = (cpy - cy) / 2;
			
			double angleRad = rotation * Math.PI / 180;
			double cosAngle = Math.Cos(angleRad);
			double sinAngle = Math.Sin(angleRad);
			
			// x1Prime and y1Prime are half the chord from end to start, rotated by minus the
			// rotation into the ellipse's axes. Example: start 0,0, end 2,0 and rotation 0 give
			// x1Prime -1 and y1Prime 0.
			double x1Prime = cosAngle * halfDx + sinAngle * halfDy;
			double y1Prime = -sinAngle * halfDx + cosAngle * halfDy;

			
			// Negative radii are used by magnitude.
			rx = Math.Abs(rx);
			ry = Math.Abs(ry);
			
			
			double rxSquared = rx * rx;
			double rySquared = ry * ry;
			
			double x1PrimeSquared = x1Prime * x1Prime;
			double y1PrimeSquared = y1Prime * y1Prime;
			double radiiCheck = x1PrimeSquared / rxSquared + y1PrimeSquared / rySquared;
			// A value above 1 means the radii are too small to reach both points; scaling both by
			// its square root makes the chord just fit. Example: rx = ry = 0.5 with x1Prime -1
			// gives 4, so both radii double to 1.
			if (radiiCheck > 1) {
				rx = Math.Sqrt(radiiCheck) * rx;
				ry = Math.Sqrt(radiiCheck) * ry;
				rxSquared = rx * rx;
				rySquared = ry * ry;
				
			}

			// The sign chooses which of the two possible centers is used; the negative root is
			// taken when the large-arc and sweep flags are equal.
			double sign = largeArc == sweep ? -1 : 1;
			double radicand = (rxSquared * rySquared - rxSquared * y1PrimeSquared - rySquared * x1PrimeSquared) / (rxSquared * y1PrimeSquared + rySquared * x1PrimeSquared);
			// Clamping at 0 keeps Math.Sqrt from returning NaN when rounding leaves a tiny
			// negative value, as can happen right after the radii were scaled to fit.
			radicand = radicand < 0 ? 0 : radicand;
			double coefficient = sign * Math.Sqrt(radicand);
			
			// This is the center in the rotated frame. Continuing the example with radii 1,
			// x1Prime -1 and y1Prime 0, the radicand is 0, so the center is 0,0 here and 1,0 after
			// moving back to the chord midpoint.
			double cxPrime = coefficient * (rx * y1Prime / ry);
			double cyPrime = coefficient * -(ry * x1Prime / rx);
			
			double midX = (cpx + cx) / 2;
			double midY = (cpy + cy) / 2;
			double centerX = midX + (cosAngle * cxPrime - sinAngle * cyPrime);
			double centerY = midY + (sinAngle * cxPrime + cosAngle * cyPrime);
			
			// u points from the center to the start point and v from the center to the end point,
			// both in the rotated frame.
			double ux = x1Prime - cxPrime;
			double uy = y1Prime - cyPrime;
			double vx = -x1Prime - cxPrime;
			double vy = -y1Prime - cyPrime;

			double dot;
			
			double lengths = Math.Sqrt(ux * ux + uy * uy);
			dot = ux;
			sign = uy < 0 ? -1d : 1d;
			// The start angle is u's angle from the positive x axis, negative when uy is negative;
			// in the example u is (-1, 0), giving 180.
			double startAngle = sign * Math.Acos(dot / lengths);
			startAngle = startAngle * 180 / Math.PI;
			
			lengths = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			dot = ux * vx + uy * vy;
			// The cross product's sign gives the turn direction from u to v and the normalised dot
			// product its size; in the example v is (1, 0), the cross product is 0 and the angle
			// is +180.
			sign = ux * vy - uy * vx < 0 ? -1d : 1d;
			double sweepAngle = sign * Math.Acos(dot / lengths);
			sweepAngle = sweepAngle * 180 / Math.PI;
			
			// The sweep flag sets the direction: with sweep false a positive angle is made
			// negative, and with sweep true a negative one is made positive, so the example
			// becomes -180 or stays 180.
			if (!sweep && sweepAngle > 0) {
				sweepAngle -= 360;
			} else if (sweep && sweepAngle < 0) {
				sweepAngle += 360;
			}
			// C#'s % keeps the sign of the left operand, so both angles stay strictly between -360
			// and 360 with their direction intact.
			sweepAngle %= 360;
			startAngle %= 360;
			
			// Callers index the result: 0 and 1 are the radii, possibly enlarged above, so they
			// are used instead of the inputs; 2 and 3 the center; 4 the start angle and 5 the
			// sweep angle, both in degrees.
			returnValue[0] = rx;
			returnValue[1] = ry;
			returnValue[2] = centerX;
			returnValue[3] = centerY;
			returnValue[4] = startAngle; 
			returnValue[5] = sweepAngle;
			
			return returnValue;
		}
		

		
	}
}
