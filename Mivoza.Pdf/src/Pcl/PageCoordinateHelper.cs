/*
 * Converts points and rectangles between PDF user space and a top-left-origin space that is
 * measured from the page's crop box (or media box when there is none) and turned by its /Rotate
 * value. It also prepares resource dictionaries for output. FinalizeFontSubsets turns pending font
 * programs into embedded FontFile2 streams and recurses into form XObjects under a temporary
 * marker key. MergeResources combines two resource dictionaries category by category, and
 * GetInheritedValue looks a key up along a /Parent chain.
 */
namespace Mivoza.Pdf.Pcl
{
  using System;


  using System.Linq;

  using Mivoza.Pdf.Core;

  using Mivoza.Pdf.Core.Cos;

  using Mivoza.Pdf.Graphics;
class PageCoordinateHelper
	{
		#region UserToUnnormalizedUser
		/// <summary>
		/// Works on a copy, so the caller's point is left unchanged; the crop box is preferred over
		/// the media box as the reference rectangle.
		/// </summary>
		internal static PdfPoint UserToUnnormalizedUser (PdfPoint point, PdfPage page) {
			PdfStandardRectangle box = page.CropBox;
			if (box == null) {
				box = page.MediaBox;
			}

			PdfPoint result = new PdfPoint (point.X, point.Y);
			UserToUnnormalizedUser (result, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
			return result;
		}

		/// <summary>
		/// Rewrites point in place, measuring from whichever box edge is top-left after rotation.
		/// With rotation 0 and box (0,0,612,792), (100,700) becomes (100,92). A rotation other than
		/// the listed values leaves x and y at 0, so the point becomes (0,0).
		/// </summary>
		internal static void UserToUnnormalizedUser (PdfPoint point, double llx, double lly, double urx, double ury, int rotation) {
			double x = 0;
			double y = 0;
			switch (rotation) {
				case 0:
					x = point.X - llx;
					y = ury - point.Y;
					break;

				case 90:
					x = point.Y - lly;
					y = point.X - llx;
					break;

				case 180:
					x = urx - point.X;
					y = point.Y - lly;
					break;

				case -90 :
				case 270:
					x = ury - point.Y;
					y = urx - point.X;
					break;

				case -180:
					x = urx - point.X;
					y = point.Y - lly;
					break;

				case -270:
					x = point.Y - lly;
					y = point.X - llx;
					break;

			}

			point.X = x;
			point.Y = y;
		}
		#endregion
		#region UnnormalizedUserToUser
		internal static PdfPoint UnnormalizedUserToUser (PdfPoint point, PdfPage page) {
			PdfStandardRectangle box = page.CropBox;
			if (box == null) {
				box = page.MediaBox;
			}

			double llx = box.LLX;
			double lly = box.LLY;
			double urx = box.URX;
			double ury = box.URY;
			int rotation = page.Rotation;
			PdfPoint result = UnnormalizedUserToUser (point, llx, lly, urx, ury, rotation);
			return result;
		}

		/// <summary>
		/// Undoes the forward conversion for each rotation and returns a new point: with rotation 0
		/// and box (0,0,612,792), (100,92) maps back to (100,700). Unlisted rotations return (0,0).
		/// </summary>
		internal static PdfPoint UnnormalizedUserToUser (PdfPoint point, double llx, double lly, double urx, double ury, int rotation) {
			double x = 0;
			double y = 0;
			PdfPoint result;
			switch (rotation) {
				case 0:
					x = llx + point.X;
					y = ury - point.Y;
					break;

				case 90:
					x = llx + point.Y;
					y = lly + point.X;
					break;

				case 180:
					x = urx - point.X;
					y = lly + point.Y;
					break;

				case -90 :
				case 270:
					x = urx - point.Y;
					y = ury - point.X;
					break;

				case -180:
					x = urx - point.X;
					y = lly + point.Y;
					break;

				case -270:
					x = llx + point.Y;
					y = lly + point.X;
					break;

			}

			result = new PdfPoint (x, y);
			return result;
		}
		#endregion
		#region UserToUser
		/// <summary>
		/// Both corners are converted separately, and rotation can swap which one ends up top-left,
		/// so left and top take the minima and width and height the absolute differences. With
		/// rotation 0 and box (0,0,612,792), LL (100,100) and UR (200,300) become (100,692) and
		/// (200,492), giving left 100, top 492, width 100 and height 200.
		/// </summary>
		internal static PdfVisualRectangle UserToVisualRectangle (PdfStandardRectangle rectangle, PdfPage page) {
			PdfPoint lowerLeft = UserToUnnormalizedUser (rectangle.LL, page);
			PdfPoint upperRight = UserToUnnormalizedUser (rectangle.UR, page);
			double left = Math.Min (lowerLeft.X, upperRight.X);
			double top = Math.Min (lowerLeft.Y, upperRight.Y);
			double width = Math.Abs (upperRight.X - lowerLeft.X);
			double height = Math.Abs (upperRight.Y - lowerLeft.Y);
			PdfVisualRectangle result = new PdfVisualRectangle (left, top, width, height);
			return result;
		}

		/// <summary>
		/// The visual top-left and bottom-right corners are converted back and passed to the
		/// constructor as they come; unlike UserToVisualRectangle, no min/max step is applied here.
		/// </summary>
		internal static PdfStandardRectangle VisualToUserRectangle (PdfVisualRectangle rectangle, PdfPage page) {
			PdfPoint topLeft = UnnormalizedUserToUser (new PdfPoint (rectangle.Left, rectangle.Top), page);
			PdfPoint bottomRight = UnnormalizedUserToUser (new PdfPoint (rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
			PdfStandardRectangle result = new PdfStandardRectangle (topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			return result;
		}
		#endregion
		internal static void FinalizeFontSubsets (PdfCosDictionary resources) {
			// With the marker set, a re-entrant call on the same dictionary, such as a form whose
			// resources lead back here, returns at once instead of recursing without end.
			if (resources ["/SubsetInProgress"] != null) {
				return;
			}

			resources ["/SubsetInProgress"] = new PdfCosBoolean (true);
			PdfCosDictionary fonts = resources [PdfNames.Font] as PdfCosDictionary;
			if (fonts != null) {
				foreach (string fontKey in fonts.Keys) {
					PdfCosName fontName = PdfNames.GetMatchingName (fontKey);
					PdfCosDictionary font = fonts [fontName] as PdfCosDictionary;
					if (font != null) {
						// Only fonts that still carry a pending program under this key are
						// finalized; the key is cleared at the end, so a later call skips them.
						PdfCosNullPlaceholder fontProgram = font ["/XFPDF:P"] as PdfCosNullPlaceholder;
						if (fontProgram != null) {
							FontProgram subsetter = fontProgram.InnerObject as FontProgram;
							string encoding = font.GetStringValue ("/Encoding", "");
							// Only Identity-H fonts get a ToUnicode map, which the font program
							// generates.
							if (encoding == "/Identity-H") {
								font ["/ToUnicode"] = subsetter.CreateToUnicode ();
							}

							PdfBlockStream fontData = subsetter.GetFontData ();
							bool keepSubsetPrefix = subsetter.IsSubset;
							PdfBlockStream cidSet = subsetter.CidSet;
							string baseFont = font.GetStringValue ("/BaseFont", "");
							// When the embedded program is not a subset, the tag before the plus
							// is dropped: "/ABCDEF+Arial".Substring(8) is "Arial", which becomes
							// "/Arial". This expects a slash followed by a seven-character prefix.
							if (!keepSubsetPrefix && baseFont.IndexOf ("+") != -1) {
								baseFont = "/" + baseFont.Substring (8);
								font [PdfNames.BaseFont] = new PdfCosName (baseFont);
							}

							// The descriptor is taken from the font itself, or else from the first
							// entry of /DescendantFonts, as composite fonts keep it there.
							PdfCosDictionary descriptor = font [PdfNames.FontDescriptor] as PdfCosDictionary;
							if (descriptor == null) {
								PdfCosArray descendants = font [PdfNames.DescendantFonts] as PdfCosArray;
								if (descendants != null) {
									PdfCosDictionary descendant = descendants [0] as PdfCosDictionary;
									if (descendant != null) {
										descriptor = descendant [PdfNames.FontDescriptor] as PdfCosDictionary;
									}
								}
							}

							if (descriptor != null) {
								descriptor [PdfNames.FontName] = new PdfCosName (baseFont);
								PdfCosStream fontFile = new PdfCosStream ();
								fontFile.InternalStream = StreamFilters.FlateEncode (fontData);
								fontFile [PdfNames.Filter] = PdfNames.FlateDecode;
								// Length1 records the program length before Flate encoding.
								fontFile [PdfNames.Length1] = new PdfCosNumber ((double)fontData.Length);
								descriptor [PdfNames.FontFile2] = fontFile;
								if (cidSet != null) {
									PdfCosStream cidSetStream = new PdfCosStream ();
									cidSetStream.InternalStream = StreamFilters.FlateEncode (cidSet);
									cidSetStream [PdfNames.Filter] = PdfNames.FlateDecode;
									descriptor [PdfNames.CIDSet] = cidSetStream;
								}

							}

							font ["/XFPDF:P"] = null;
						}

					}

				}

			}

			// Form XObjects carry their own resources, so their fonts are finalized by recursion;
			// other subtypes are skipped.
			PdfCosDictionary xObjects = resources [PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null) {
				string[] keys = xObjects.Keys;
				PdfCosName name = null;
				for (int i = 0; i < keys.Length; i++) {
					name = PdfNames.GetMatchingName (keys [i]);
					PdfCosDictionary xObject = xObjects [name] as PdfCosDictionary;
					if (xObject != null) {
						string subtype = xObject.GetStringValue ("/Subtype", "");
						if (subtype == "/Form") {
							PdfCosDictionary formResources = xObject [PdfNames.Resources] as PdfCosDictionary;
							if (formResources != null) {
								FinalizeFontSubsets (formResources);
							}

						}

					}

				}

			}

			resources.RemoveKey ("/SubsetInProgress");
			resources.IsModified = false;
		}

		/// <summary>
		/// Returns a new dictionary. The first argument is merged before the second, so where both
		/// define the same key in a category, the second's entry wins. Either argument may be null,
		/// and /ProcSet is set to the same four names whatever the inputs.
		/// </summary>
		internal static PdfCosDictionary MergeResources (PdfCosDictionary first, PdfCosDictionary second) {
			PdfCosDictionary merged = new PdfCosDictionary ();
			MergeResourceCategory ("/Font", merged, first);
			MergeResourceCategory ("/XObject", merged, first);
			MergeResourceCategory ("/ExtGState", merged, first);
			MergeResourceCategory ("/Shading", merged, first);
			MergeResourceCategory ("/Pattern", merged, first);
			MergeResourceCategory ("/Properties", merged, first);
			MergeResourceCategory ("/ColorSpace", merged, first);
			MergeResourceCategory ("/Font", merged, second);
			MergeResourceCategory ("/XObject", merged, second);
			MergeResourceCategory ("/ExtGState", merged, second);
			MergeResourceCategory ("/Shading", merged, second);
			MergeResourceCategory ("/Pattern", merged, second);
			MergeResourceCategory ("/Properties", merged, second);
			MergeResourceCategory ("/ColorSpace", merged, second);
			PdfCosArray procSet = new PdfCosArray ();
			procSet.Add (new PdfCosName ("/Pdf"));
			procSet.Add (new PdfCosName ("/Text"));
			procSet.Add (new PdfCosName ("/ImageB"));
			procSet.Add (new PdfCosName ("/ImageC"));
			merged ["/ProcSet"] = procSet;
			return merged;
		}

		/// <summary>
		/// Does nothing when the source lacks the category. Otherwise the target category is
		/// created if absent and each source entry is assigned into it, overwriting same-named
		/// entries; a source value that is not a dictionary leaves an empty category behind.
		/// </summary>
		private static void MergeResourceCategory (string category, PdfCosDictionary target, PdfCosDictionary source) {
			if (source == null || source [category] == null) {
				return;
			}

			PdfCosName categoryName = PdfNames.GetMatchingName (category);
			PdfCosDictionary targetCategory = target [categoryName] as PdfCosDictionary;
			if (targetCategory == null) {
				targetCategory = new PdfCosDictionary ();
				target [category] = targetCategory;
			}

			source = source [categoryName] as PdfCosDictionary;
			if (source != null) {
				string[] keys = source.Keys;
				foreach (string key in keys) {
					targetCategory [key] = source [key];
				}

			}

		}

		internal static PdfCosObject GetInheritedValue (PdfCosDictionary dictionary, PdfCosName key) {
			PdfCosDictionary parent = null;
			PdfCosObject value = dictionary [key];
			if (value == null) {
				parent = dictionary [PdfNames.Parent] as PdfCosDictionary;
				while (parent != null) {
					value = parent [key];
					if (value != null) {
						break;
					}

					PdfCosDictionary grandParent = parent [PdfNames.Parent] as PdfCosDictionary;
					// A node that names itself as its parent ends the search with null instead of
					// looping.
					if (grandParent == parent) {
						value = null;
						break;
					}

					parent = grandParent;
				}

			}

			return value;
		}
	}
}
