/*
 * Models the results of text extraction from a PDF page. Glyphs carry four corner points and their
 * Unicode text. Fragments group glyphs that share a font, size, pen and brush. Words and search
 * results group fragments. The geometry is built bottom-up. A fragment's corners come from its
 * first and last glyph, and a word's corners and a search result's bounds come from its first and
 * last fragment. In every corner array, entries 0 and 3 come from the start of the run and entries
 * 1 and 2 from its end. A fragment's text is rebuilt from its glyphs only when the Glyphs property
 * is assigned, so internal edits to a glyph collection do not refresh the text or the corners by
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Content {

	/// <summary>
	/// Represents text fragment.
	/// </summary>
	public sealed class PdfTextFragment {

		#region Constructor

		/// <summary>
		/// Instances are created only inside the assembly and filled through the internal setters;
		/// text, font name and glyphs stay null until they are assigned.
		/// </summary>
		internal PdfTextFragment() {			
		}
		#endregion

		#region Public propeties
		/// <summary>
		/// Gets text contained in the text fragment as text string.
		/// </summary>
		public string Text {
			get {
				return this.text;
			}			
			internal set {
				this.text = value;
			}
		}
		/// <summary>
		/// Gets the name of the PostScript font used for rendering the text fragment.
		/// </summary>
		public string PostScriptFontName {
			get {
				return this._postScriptFontName;
			}
			internal set {
				this._postScriptFontName = value;
			}
		}
		/// <summary>
		/// Gets friendly name of the font used for rendering the text fragment.
		/// For example name Arial/Bold matches to font name ArialMT,Bold.
		/// </summary>
		public string FriendlyFontName {
			get {

				// Turns the PostScript name into a family name with style suffixes. For example,
				// "ArialMT-BoldOblique" becomes "ArialMT-BoldItalic", then "ArialMT" once the
				// style suffix is removed, then "Arial", giving "Arial/Bold/Italic". The
				// PostScript name must be set, or the first IndexOf call throws.
				string friendlyName = this._postScriptFontName;

				//BoldOblique is same as BoldItalic
				bool bold = false;
				bool italic = false;
				bool semiBold = false;

				// This replacement must run first, because "-BoldOblique" does not contain
				// "-Oblique" (there is no hyphen before "Oblique"), so the second replacement
				// alone would miss it.
				if (friendlyName.IndexOf("-BoldOblique") != -1) {
					friendlyName = friendlyName.Replace("-BoldOblique", "-BoldItalic");
				}
				if (friendlyName.IndexOf("-Oblique") != -1) {
					friendlyName = friendlyName.Replace("-Oblique", "-Italic");
				}

				//Process PostScript name

				//Text - BoldItalic
				if (friendlyName.EndsWith("-BoldItalic")) {
					bold = true;
					italic = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 11, 11);
				}

				//Text - Bold
				if (friendlyName.EndsWith("-Bold")) {
					bold = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 5, 5);
				}

				//Text - SemiBold
				if (friendlyName.EndsWith("-SemiBold")) {
					semiBold = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 9, 9);
				}

				//Text - Italic
				if (friendlyName.EndsWith("-Italic")) {
					italic = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 7, 7);
				}

                //Remove MT - in this case it is PostScript friendly name
                if (friendlyName.EndsWith("MT")) {
                    friendlyName = friendlyName.Remove(friendlyName.Length - 2, 2);
                }
                //Remove PS - in this case it is PostScript friendly name
				if (friendlyName.EndsWith("PS")) {
					friendlyName = friendlyName.Remove(friendlyName.Length - 2, 2);
				}

                //At this point if the font is from arial family we should have Arial-
				//Let's get rid of it
				int index = friendlyName.IndexOf("MT-");
				if (index != -1) {
					friendlyName = friendlyName.Remove(index, 3);
				}

				// Style flags are appended in the order Bold, SemiBold, Italic, whatever order the
				// suffixes had in the source name.
				if (bold) {
					friendlyName += "/Bold";
				}
				if (semiBold) {
					friendlyName += "/SemiBold";
				}
				if (italic) {
					friendlyName += "/Italic";
				}

				return friendlyName;
			}
		}
		public double FontSize {
			get {
				return this._fontSize;
			}
			internal set {
				this._fontSize = value;
                // Setting FontSize overwrites the transformed size as well, so TransformedFontSize
                // must be assigned after FontSize or its value is lost.
                this._transformedFontSize = this._fontSize;
			}
		}
		/// <summary>
		/// Gets font size after transformation matrix has been taken into account.
		/// </summary>
		public double TransformedFontSize {
			get {
				return this._transformedFontSize;
			}
			internal set {
				this._transformedFontSize = value;
			}
		}
		/// <summary>
		/// Get page coordinates of corners that bound the text fragment.
		/// </summary>
		public PdfPoint[] FragmentCorners {
			get {
				return this._fragmentCorners;
			}
			internal set {
                // The assigned array is used as-is, and UpdateFragmentCorners writes indices 0 to
                // 3 into it, so it needs at least four entries.
                this._fragmentCorners = value;
			}
		}
		/// <summary>
		/// Gets glyph corners (corners of the glyph boundary) of glyphs contained in the text fragment. 
		/// </summary>
		public PdfTextGlyphCollection Glyphs {
			get {
				return this._glyphs;
			}
			internal set {
                this._glyphs = value;

                // The text is rebuilt by joining the glyph texts in order, which replaces any
                // value set earlier through Text. A null collection throws here.
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < this._glyphs.Count; i++) {
                    sb.Append(this._glyphs[i].Text);
                }
                this.text = sb.ToString();
            }
		}
		/// <summary>
		/// Gets the pen that was used for rendering the text fragment.
		/// </summary>
		public PdfPen Pen {
			get {
				return this._pen;
			}
			internal set {
				this._pen = value;
			}
		}
		/// <summary>
		/// Gets the brush that was used for filling text fragment during rendering process.
		/// </summary>
		public PdfBrush Brush {
			get {
				return this._brush;
			}
			internal set {
				this._brush = value;
			}
		}

		internal PdfCosDictionary FontDictionary {
			get {
				return this._content;
			}			
			set {
				this._content = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets text string.
		/// </summary>
		/// <returns>Text string contained in the text fragment.</returns>
		public override string ToString() {
            return this.text;
        }

        /// <summary>
        /// Gets embedded font data for the font used to render the text fragment.
        /// </summary>
        /// <returns>Embedded font data, or null if font is not embedded into the PDF document.</returns>
        public byte[] GetEmbeddedFontData() {
            // Returns null when no font file stream is found. The font dictionary must be set,
            // since it is indexed without a null check.
            byte[] fontData = null;
            PdfCosDictionary fontDict = this._content;
            PdfCosArray descendants = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
            // For a composite font, the descriptor sits on the first descendant font. If that
            // entry is not a dictionary, fontDict becomes null and the method returns null.
            if (descendants != null && descendants.Length > 0) {
                fontDict = descendants[0] as PdfCosDictionary;
            }
            if (fontDict != null) {
                PdfCosDictionary descriptorDict = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (descriptorDict != null) {
                    // The descriptor is checked for FontFile, then FontFile2, then FontFile3,
                    // following the PDF keys for Type 1, TrueType and other embedded font
                    // programs. The first stream found wins.
                    PdfCosStream fontFileDict = descriptorDict[PdfNames.FontFile] as PdfCosStream;
                    if (fontFileDict == null) {
                        fontFileDict = descriptorDict[PdfNames.FontFile2] as PdfCosStream;
                        if (fontFileDict == null) {
                            fontFileDict = descriptorDict[PdfNames.FontFile3] as PdfCosStream;
                        }
                    }
                    if (fontFileDict != null) {
                        // The decoded stream is read into a buffer of its full length with one
                        // Read call, then its position is reset to the start.
                        PdfStream fontStream = fontFileDict.DecodedStream;
                        fontData = new byte[fontStream.Length];
                        fontStream.Read(fontData, 0, fontData.Length);
                        fontStream.Position = 0;
                    }                    
                }
            }

            return fontData;
        }
        #endregion

        #region Internal methods

        internal PdfTextFragment GetSubFragment(int startIndex, int length) {
            // A negative start is clamped to 0 without changing length, so start -2 with length 5
            // yields glyphs 0 to 4.
            if (startIndex < 0) {
                startIndex = 0;
            }

            // A length past the end is trimmed. With 10 glyphs, start 7 and length 5, length
            // becomes 3, giving glyphs 7 to 9.
            if (startIndex + length > this._glyphs.Count) {
                length = this._glyphs.Count - startIndex;
            }

            // A request covering every glyph returns this same instance, not a copy, so callers
            // may receive an object shared with the source.
            if (startIndex == 0 && length == this._glyphs.Count) {
                return this;
            }

			//Build new text fragment
			PdfTextFragment fragment = new PdfTextFragment();
			// The new fragment shares the same font dictionary, pen and brush references. FontSize
			// is set before TransformedFontSize because the FontSize setter resets the transformed
			// size.
			fragment.PostScriptFontName = this._postScriptFontName;
			fragment.FontSize = this._fontSize;
			fragment.TransformedFontSize = this._transformedFontSize;
			fragment.FontDictionary = this._content;
			fragment.Pen = this._pen;
			fragment.Brush = this._brush;

            List<PdfTextGlyph> glyphList	=	new List<PdfTextGlyph>();
			

			// The same glyph objects are placed in a new list, so both fragments reference
			// identical PdfTextGlyph instances. A zero or negative length adds none.
			for(int	index	=	startIndex; index < startIndex + length; index++) {
				//Add glyph
				glyphList.Add(this._glyphs[index]);
			}
            fragment.Glyphs = new PdfTextGlyphCollection(glyphList);
			
            // Assigning Glyphs has already rebuilt the text. The corners still need recomputing
            // from the selected glyphs.
            fragment.UpdateFragmentCorners();
            return fragment;
        }

		internal void UpdateFragmentCorners() {
			// The corners take the leading edge (0 and 3) from the first glyph and the trailing
			// edge (1 and 2) from the last glyph. The result is a quadrilateral that follows
			// rotated text.
			if (this._glyphs.Count > 0) {
				this._fragmentCorners[0] = this._glyphs[0].GlyphCorners[0];
				this._fragmentCorners[1] = this._glyphs[this._glyphs.Count - 1].GlyphCorners[1];
				this._fragmentCorners[2] = this._glyphs[this._glyphs.Count - 1].GlyphCorners[2];
				this._fragmentCorners[3] = this._glyphs[0].GlyphCorners[3];

			}
			else {
				// A fragment with no glyphs collapses to four points at the origin.
				this._fragmentCorners[0] = new PdfPoint(0,0);
				this._fragmentCorners[1] = new PdfPoint(0,0);
				this._fragmentCorners[2] = new PdfPoint(0,0);
				this._fragmentCorners[3] = new PdfPoint(0,0);
			}
		}
        #endregion

        #region Data

        string text;
        string _postScriptFontName;
		double _fontSize;
		double _transformedFontSize;
		/// <summary>
		/// Four points are preallocated so that UpdateFragmentCorners can write by index without
		/// allocating the array.
		/// </summary>
		PdfPoint[] _fragmentCorners	=	new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
		PdfTextGlyphCollection _glyphs;
		PdfPen _pen;
		PdfBrush _brush;
		PdfCosDictionary _content;	//Font object
        #endregion Data
	}

	/// <summary>
    /// Represents the collection of the text fragments.
	/// </summary>
	public sealed class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment> {
        #region Construction

        internal PdfTextFragmentCollection(IList<PdfTextFragment> list)
			: base(list) {			
        }		

        #endregion
	}

    /// <summary>
    /// Represents a glyph.
    /// </summary>
	public sealed class PdfTextGlyph {
        #region Construction

        internal PdfTextGlyph() {			
            // CidCount starts at 1 for every glyph unless it is set otherwise.
            this._cidCount = 1;
        }
        #endregion

        #region Properties

        internal int CharCode {
            get {
                return this._charCode;
            }
            set {
                this._charCode = value;
            }
        }
        internal int CidCount {
            get {
                return this._cidCount;
            }
            set {
                this._cidCount = value;
            }
        }
        /// <summary>
        /// Gets the coordinates of the corner of the glyph bounding rectangle.
        /// </summary>
        public PdfPoint[] GlyphCorners {
            get {
                return this._glyphCorners;
            }
            internal set {
                this._glyphCorners = value;
            }
        }
        /// <summary>
        /// Gets Unicode text for the glyph. Can contain more than one character (e.g dipthong).
        /// </summary>
        public string Text {
            get {
                return this._glyphText;
            }
            internal set {
                this._glyphText = value;
            }
        }
        /// <summary>
        /// Gets glyph width in points. 
        /// </summary>
        public double Width {
            get {
                // Width is the straight-line distance from corner 0 to corner 1, so it stays
                // correct for rotated text. For example, corners (0,0) and (3,4) give a width of
                // 5.
                return Math.Sqrt((this._glyphCorners[0].X - this._glyphCorners[1].X) * (this._glyphCorners[0].X - this._glyphCorners[1].X) +
                                (this._glyphCorners[0].Y - this._glyphCorners[1].Y) * (this._glyphCorners[0].Y - this._glyphCorners[1].Y));
            }
        }
        /// <summary>
        /// Gets glyph height in points.
        /// </summary>
        public double Height {
            get {
                // Height is measured the same way, from corner 0 to corner 3, along the glyph's
                // vertical edge.
                return Math.Sqrt((this._glyphCorners[0].X - this._glyphCorners[3].X) * (this._glyphCorners[0].X - this._glyphCorners[3].X) +
                                (this._glyphCorners[0].Y - this._glyphCorners[3].Y) * (this._glyphCorners[0].Y - this._glyphCorners[3].Y));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets Unicode text for the glyph. Can contain more than one character (e.g dipthong).
        /// </summary>
        /// <returns>Value of the <see cref="Text"/> property.</returns>
        public override string ToString() {
            return this._glyphText;
		}
        #endregion

        #region Data

        int _charCode;
        int _cidCount;
        string _glyphText;
        /// <summary>
        /// Four points are preallocated so the Width and Height getters can index corners 0, 1 and
        /// 3 before any corners are assigned.
        /// </summary>
        PdfPoint[] _glyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

        #endregion
    }

	/// <summary>
	/// Represents the collection of glyphs.
	/// </summary>
	public sealed class PdfTextGlyphCollection : ReadOnlyCollection<PdfTextGlyph> {
		#region Construction

		internal PdfTextGlyphCollection(IList<PdfTextGlyph> list)
			: base(list) {
        }
		#endregion

		#region Methods

        internal void InsertGlyph(int index, PdfTextGlyph item) {
            // Items is the list passed to the constructor, so inserts and removals change that
            // list directly. The owning fragment's text and corners are not updated by these
            // calls.
            this.Items.Insert(index, item);
        }

        internal void RemoveGlyphAt(int index) {
            this.Items.RemoveAt(index);
        }
        #endregion
    }

    /// <summary>
    /// Represents set of properties for the text extraction from PDF content stream.
    /// </summary>
    public class PdfTextExtractionOptions {

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
        /// </summary>
        public PdfTextExtractionOptions() {
            // Partial matches are included by default. The bounds constructor chains here, so it
            // keeps that default.
            this._includePartialMatches = true;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
        /// </summary>
        /// <param name="visualExtractionBounds">Specifies the desired page bounds for text extraction.</param>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds)
            : this() {
            // Only the visual bounds are set here; the view box stays unset until the internal
            // setter assigns it.
            this._visualExtractionBounds = visualExtractionBounds;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Desired page visual bounds for text extraction. Default is empty rectangle which means no visual bounds filter.
        /// </summary>
        public PdfVisualRectangle VisualExtractionBounds {
            get {
                return this._visualExtractionBounds;
            }
            set {
                this._visualExtractionBounds = value;
            }
        }
        internal PdfStandardRectangle ViewBox {
            get {
                return this._viewBox;
            }
            set {
                this._viewBox = value;
            }
        }
        /// <summary>
        /// Extract also glyphs that are partially within the visual extraction bounds. Default is true.
        /// </summary>
        public bool IncludePartialMatches {
            get {
                return this._includePartialMatches;
            }
            set {
                this._includePartialMatches = value;
            }
        }
        #endregion

        #region Data

        PdfVisualRectangle _visualExtractionBounds;
        PdfStandardRectangle _viewBox;
        bool _includePartialMatches;
        #endregion
    }
    /// <summary>
    /// Represents text search result.
    /// </summary>
    public class PdfTextSearchResult {

        #region Construction
        internal PdfTextSearchResult(string text) {
            this._text = text;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets text that was searched, e.g. what was search pattern.
        /// </summary>
        public string Text {
            get {
                return this._text;
            }
        }
        /// <summary>
        /// Gets collection of text fragments found during the search.
        /// </summary>
        public PdfTextFragmentCollection TextFragments {
            get {
                return this._textFragments;
            }
            internal set {
                this._textFragments = value;
            }
        }
        /// <summary>
        /// Gets page visual bounds and (0,0) at upper left corner.
        /// </summary>
        public PdfVisualRectangle VisualBounds {
            get {
                // Bounds come only from the first and last fragment, so at least one fragment must
                // be set or the index throws. Fragments in between do not widen the box.
                PdfPoint lt = this._textFragments[0].FragmentCorners[0];
                PdfPoint rb = this._textFragments[0].FragmentCorners[3];
                PdfPoint rt = this._textFragments[this._textFragments.Count - 1].FragmentCorners[1];
                PdfPoint lb = this._textFragments[this._textFragments.Count - 1].FragmentCorners[2];
                // The box is the axis-aligned minimum and maximum over the four points. For
                // example, points (10,20), (10,32), (90,20) and (90,32) give left 10, top 20,
                // width 80 and height 12.
                double left = Math.Min(Math.Min(lt.X, rt.X), Math.Min(lb.X, rb.X));
                double top = Math.Min(Math.Min(lt.Y, rt.Y), Math.Min(lb.Y, rb.Y));
                double right = Math.Max(Math.Max(lt.X, rt.X), Math.Max(lb.X, rb.X));
                double bottom = Math.Max(Math.Max(lt.Y, rt.Y), Math.Max(lb.Y, rb.Y));
                //Page dimensions in visual space
                return new PdfVisualRectangle(left, top, right - left, bottom - top);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets text that was extracted.
        /// </summary>
        /// <returns>Value of the <see cref="Text"/> property.</returns>
        public override string ToString() {
            return this._text;
        }
        #endregion

        #region Data

        string _text;
        PdfTextFragmentCollection _textFragments;
        
        #endregion
    }

    /// <summary>
    /// Represents the collection of the PdfTextSearchResult.
    /// </summary>
    public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult> {
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> list) : base(list) { }
    }

    /// <summary>
    /// Represents text word from PDF document.
    /// </summary>
    public class PdfTextWord {

        #region Construction

        internal PdfTextWord(string text) {
            this._text = text;
            // The four corner slots stay at their default values until TextFragments is assigned.
            this._cornerPoints = new PdfPoint[4];
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets text of the word.
        /// </summary>
        public string Text {
            get {
                return this._text;
            }
        }

        /// <summary>
        /// Gets collection of the text fragments.
        /// </summary>
        public PdfTextFragmentCollection TextFragments {
            get {
                return this._textFragments;
            }
            internal set {
                this._textFragments = value;
                // Corners are copied into new points from the first fragment's leading edge and
                // the last fragment's trailing edge, instead of storing the fragment's own point
                // objects. An empty collection throws here.
                this._cornerPoints[0] = new PdfPoint(this._textFragments[0].FragmentCorners[0]);
                this._cornerPoints[3] = new PdfPoint(this._textFragments[0].FragmentCorners[3]);
                this._cornerPoints[1] = new PdfPoint(this._textFragments[this._textFragments.Count - 1].FragmentCorners[1]);
                this._cornerPoints[2] = new PdfPoint(this._textFragments[this._textFragments.Count - 1].FragmentCorners[2]);
            }
        }
        /// <summary>
        /// Gets reference to the array that represents four corners of the text word bounding box. They are derived from the coordinates of <see cref="Mivoza.Pdf.Content.PdfTextFragment.FragmentCorners"/> property of the 
        /// first and the last text fragment in the text word.
        /// </summary>
        public PdfPoint[] WordCorners {
            get {
                // The internal array itself is returned, so changes made through it alter the
                // word's corners.
                return this._cornerPoints;
            }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Gets text of the word.
        /// </summary>
        /// <returns>Value of the <see cref="Text"/> property.</returns>
        public override string ToString() {
            return this._text;
        }

        #endregion

        #region Data

        string _text;
        PdfTextFragmentCollection _textFragments;
        PdfPoint[] _cornerPoints;
        #endregion
    }
}
