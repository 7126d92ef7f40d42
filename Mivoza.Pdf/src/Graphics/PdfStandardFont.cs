/*
 * Gives a font face a PDF font dictionary, a text encoding, metrics and character widths. Faces
 * are served either from the StandardFontMetrics tables or through a PdfPclFont created for the
 * face. The public constructors build the dictionary through CreateFontDictionary. The internal
 * constructor instead keeps an existing dictionary and recovers the face from its /BaseFont name.
 * Bold and Italic are derived from fontFace, and setting them swaps to the matching face through
 * the FontFace setter, which rebuilds the dictionary, pclFont, encoding and metrics together.
 * Every width, ascent, line-height and encoding query branches on whether pclFont is null.
 */
namespace Mivoza.Pdf.Graphics
{
  using System;
  using Mivoza.Pdf.Core;
  using Mivoza.Pdf.Core.Cos;
  using Mivoza.Pdf.Pcl;

  /// <summary>
  /// Represents standard font.
  /// </summary>
  public class PdfStandardFont : PdfFont
  {
    /// <summary>
    /// Non-null only while fontFace is 100 or above; while it is set, every metric, width and
    /// encoding query goes to it instead of the StandardFontMetrics tables.
    /// </summary>
    private PdfPclFont pclFont;

    /// <summary>
    /// Bold and Italic are read from this field, and while pclFont is null its integer value is the
    /// row index into every StandardFontMetrics array.
    /// </summary>
    private PdfStandardFontFace fontFace;

    /// <summary>
    /// Initializes new instance of PdfStandardFont class.
    /// </summary>
    /// <param name="fontDictionary">Corresponding font dictionary.</param>
    internal PdfStandardFont(PdfCosDictionary fontDictionary)
    {
      // The dictionary is kept as given rather than rebuilt, and pclFont is never assigned here,
      // so a font loaded this way always uses the table path.
      FontDictionary = fontDictionary;

      // If /BaseFont is absent or names none of the fourteen faces, fontFace keeps its default
      // enum value.
      string baseFont = fontDictionary.GetStringValue("/BaseFont", null);

      // The match is exact and case-sensitive and includes the leading slash, so a name such as
      // "/helvetica" matches no branch.
      if (baseFont == "/Helvetica")
      {
        fontFace = PdfStandardFontFace.Helvetica;
      }
      else if (baseFont == "/Helvetica-Bold")
      {
        fontFace = PdfStandardFontFace.HelveticaBold;
      }
      else if (baseFont == "/Helvetica-Oblique")
      {
        // The PDF "Oblique" names map onto the enum's Italic faces, and the same holds for the
        // Courier variants below.
        fontFace = PdfStandardFontFace.HelveticaItalic;
      }
      else if (baseFont == "/Helvetica-BoldOblique")
      {
        fontFace = PdfStandardFontFace.HelveticaBoldItalic;
      }
      else if (baseFont == "/Times-Roman")
      {
        fontFace = PdfStandardFontFace.TimesRoman;
      }
      else if (baseFont == "/Times-Bold")
      {
        fontFace = PdfStandardFontFace.TimesRomanBold;
      }
      else if (baseFont == "/Times-Italic")
      {
        fontFace = PdfStandardFontFace.TimesRomanItalic;
      }
      else if (baseFont == "/Times-BoldItalic")
      {
        fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
      }
      else if (baseFont == "/Courier")
      {
        fontFace = PdfStandardFontFace.Courier;
      }
      else if (baseFont == "/Courier-Bold")
      {
        fontFace = PdfStandardFontFace.CourierBold;
      }
      else if (baseFont == "/Courier-Oblique")
      {
        fontFace = PdfStandardFontFace.CourierItalic;
      }
      else if (baseFont == "/Courier-BoldOblique")
      {
        fontFace = PdfStandardFontFace.CourierBoldItalic;
      }
      else if (baseFont == "/Symbol")
      {
        fontFace = PdfStandardFontFace.Symbol;
      }
      else if (baseFont == "/ZapfDingbats")
      {
        fontFace = PdfStandardFontFace.ZapfDingbats;
      }

      // LoadMetrics runs with pclFont still null, so the metrics come from the table row at
      // (int)fontFace.
      LoadMetrics();
    }

    /// <summary>
    /// Initializes new instance of PdfStandardFont class.
    /// </summary>
    public PdfStandardFont() : this(PdfStandardFontFace.Helvetica, 10d)
    {
    }

    /// <summary>
    /// Initializes new instance of PdfStandardFont class using specified font face and size.
    /// </summary>
    /// <param name="fontFace">Font face.</param>
    /// <param name="size">Font size.</param>
    public PdfStandardFont(PdfStandardFontFace fontFace, double size)
    {
      Size = size;
      // The field is assigned directly because the FontFace setter rebuilds only on a change, and
      // the dictionary is built explicitly a few lines below.
      this.fontFace = fontFace;
      Underline = false;
      Strikethrough = false;
      // The dictionary is built after Size is set, because faces handled by PdfPclFont take
      // the size when they are created.
      FontDictionary = CreateFontDictionary();
    }

    /// <summary>
    /// Initializes new instance of PdfStandardFont class based on specified font.
    /// </summary>
    /// <param name="font">Font to base new font on.</param>
    public PdfStandardFont(PdfStandardFont font)
    {
      // The face is copied first, so the Italic and Bold setters that follow find the face already
      // matching. They only record the base values and never switch faces.
      Size = font.Size;
      this.fontFace = font.FontFace;
      Italic = font.Italic;
      Bold = font.Bold;
      Underline = font.Underline;
      Strikethrough = font.Strikethrough;
      // A fresh dictionary is built, and a new PdfPclFont is created when needed, so the copy
      // shares neither object with the source font.
      FontDictionary = CreateFontDictionary();
    }

    /// <summary>
    /// Gets or sets font face of the font.
    /// </summary>
    public PdfStandardFontFace FontFace
    {
      get
      {
        return fontFace;
      }

      set
      {
        // Skipping an unchanged value avoids replacing pclFont, the encoding and the metrics for
        // nothing.
        if (this.fontFace != value)
        {
          fontFace = value;
          FontDictionary = CreateFontDictionary();
        }
      }
    }

    /// <summary>
    /// Gets or sets whether font is bold.
    /// </summary>
    public override bool Bold
    {
      get
      {
        // The default is true, so only the faces listed below report false.
        bool isBold = true;

        switch (fontFace)
        {
          case PdfStandardFontFace.Helvetica:
          case PdfStandardFontFace.HelveticaItalic:
          case PdfStandardFontFace.TimesRoman:
          case PdfStandardFontFace.TimesRomanItalic:
          case PdfStandardFontFace.Courier:
          case PdfStandardFontFace.CourierItalic:
          case PdfStandardFontFace.Symbol:
          case PdfStandardFontFace.ZapfDingbats:
            isBold = false;
            break;
        }
        return isBold;
      }

      set
      {
        // The base value is recorded even when the face cannot change, so for Symbol or
        // ZapfDingbats base.Bold keeps the request while the face stays the same.
        base.Bold = value;

        PdfStandardFontFace newFace = fontFace;

        // Each case toggles bold within one family and keeps the italic state. For example,
        // HelveticaItalic with true becomes HelveticaBoldItalic, and HelveticaBold with false
        // becomes Helvetica. A face with no case keeps its face.
        switch (fontFace)
        {
          case PdfStandardFontFace.Helvetica:
            if (value)
            {
              newFace = PdfStandardFontFace.HelveticaBold;
            }

            break;
          case PdfStandardFontFace.HelveticaBold:
            if (!value)
            {
              newFace = PdfStandardFontFace.Helvetica;
            }

            break;
          case PdfStandardFontFace.HelveticaItalic:
            if (value)
            {
              newFace = PdfStandardFontFace.HelveticaBoldItalic;
            }

            break;
          case PdfStandardFontFace.HelveticaBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.HelveticaItalic;
            }

            break;
          case PdfStandardFontFace.Courier:
            if (value)
            {
              newFace = PdfStandardFontFace.CourierBold;
            }

            break;
          case PdfStandardFontFace.CourierBold:
            if (!value)
            {
              newFace = PdfStandardFontFace.Courier;
            }

            break;
          case PdfStandardFontFace.CourierItalic:
            if (value)
            {
              newFace = PdfStandardFontFace.CourierBoldItalic;
            }

            break;
          case PdfStandardFontFace.CourierBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.CourierItalic;
            }

            break;
          case PdfStandardFontFace.TimesRoman:
            if (value)
            {
              newFace = PdfStandardFontFace.TimesRomanBold;
            }

            break;
          case PdfStandardFontFace.TimesRomanBold:
            if (!value)
            {
              newFace = PdfStandardFontFace.TimesRoman;
            }

            break;
          case PdfStandardFontFace.TimesRomanItalic:
            if (value)
            {
              newFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }

            break;
          case PdfStandardFontFace.TimesRomanBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.TimesRomanItalic;
            }

            break;
          case PdfStandardFontFace.Symbol:
          case PdfStandardFontFace.ZapfDingbats:
            newFace = this.fontFace;
            break;
        }

        if (newFace != fontFace)
        {
          // Assigning through the property rather than the field makes the dictionary, pclFont,
          // encoding and metrics follow the new face.
          FontFace = newFace;
        }
      }
    }

    /// <summary>
    /// Gets or sets whether font is italic.
    /// </summary>
    public override bool Italic
    {
      get
      {
        // The default is true, so only the upright and symbol faces listed below report false.
        bool isItalic = true;

        switch (fontFace)
        {
          case PdfStandardFontFace.Helvetica:
          case PdfStandardFontFace.HelveticaBold:
          case PdfStandardFontFace.TimesRoman:
          case PdfStandardFontFace.TimesRomanBold:
          case PdfStandardFontFace.Courier:
          case PdfStandardFontFace.CourierBold:
          case PdfStandardFontFace.Symbol:
          case PdfStandardFontFace.ZapfDingbats:
            isItalic = false;
            break;
        }
        return isItalic;
      }

      set
      {
        base.Italic = value;

        PdfStandardFontFace newFace = fontFace;

        // Each case toggles italic and keeps the weight. For example, TimesRomanBold with true
        // becomes TimesRomanBoldItalic, and CourierItalic with false becomes Courier.
        switch (fontFace)
        {
          case PdfStandardFontFace.Helvetica:
            if (value)
            {
              newFace = PdfStandardFontFace.HelveticaItalic;
            }

            break;
          case PdfStandardFontFace.HelveticaBold:
            if (value)
            {
              newFace = PdfStandardFontFace.HelveticaBoldItalic;
            }

            break;
          case PdfStandardFontFace.HelveticaItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.Helvetica;
            }

            break;
          case PdfStandardFontFace.HelveticaBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.HelveticaBold;
            }

            break;
          case PdfStandardFontFace.Courier:
            if (value)
            {
              newFace = PdfStandardFontFace.CourierItalic;
            }

            break;
          case PdfStandardFontFace.CourierBold:
            if (value)
            {
              newFace = PdfStandardFontFace.CourierBoldItalic;
            }

            break;
          case PdfStandardFontFace.CourierItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.Courier;
            }

            break;
          case PdfStandardFontFace.CourierBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.CourierBold;
            }

            break;
          case PdfStandardFontFace.TimesRoman:
            if (value)
            {
              newFace = PdfStandardFontFace.TimesRomanItalic;
            }

            break;
          case PdfStandardFontFace.TimesRomanBold:
            if (value)
            {
              newFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }

            break;
          case PdfStandardFontFace.TimesRomanItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.TimesRoman;
            }

            break;
          case PdfStandardFontFace.TimesRomanBoldItalic:
            if (!value)
            {
              newFace = PdfStandardFontFace.TimesRomanBold;
            }

            break;
          case PdfStandardFontFace.Symbol:
          case PdfStandardFontFace.ZapfDingbats:
            newFace = this.fontFace;
            break;
        }

        if (newFace != fontFace)
        {
          FontFace = newFace;
        }
      }
    }

    /// <summary>
    /// Gets width of specified character in font.
    /// </summary>
    /// <param name="ch">Character to get width of.</param>
    /// <returns>Character width.</returns>
    internal override double GetCharWidth(char ch)
    {
      if (this.pclFont == null)
      {
        // The character is encoded to WinAnsi, and its first byte picks the column in this face's
        // width row. For example, 'A' encodes to 65, so the result is Widths[face][65].
        byte[] encoded = PdfWinAnsiEncoding.Instance.Encode(ch.ToString());
        return StandardFontMetrics.Widths[(int)fontFace][(int)encoded[0]];
      }

      // Faces served by PdfPclFont answer with that object's estimate rather than a table lookup.
      return pclFont.EstimateCharWidth(ch);
    }

    /// <summary>
    /// Gets font base line.
    /// </summary>
    internal override double ScaledAscent
    {
      get
      {
        if (pclFont == null)
        {
          // Uses the cap height rather than the ascent, in thousandths of the size. For example, a
          // size of 10 with a table value of 700 gives 10 * 700 / 1000 = 7.
          return Size * StandardFontMetrics.CapHeights[(int)fontFace] / 1000d;
        }

        return pclFont.ScaledAscent;
      }
    }

    /// <summary>
    /// Gets font size.
    /// </summary>
    internal override double LineHeight
    {
      get
      {
        if (pclFont == null)
        {
          // For table faces the line height equals the font size, for example 10 for the default
          // font.
          return Size;
        }

        return pclFont.LineHeight;
      }
    }

    /// <summary>
    /// Gets 16bit mode flag.
    /// </summary>
    internal override bool CanEncode
    {
      get
      {
        if (pclFont == null)
        {
          // Table faces report true without checking the text.
          return true;
        }

        return pclFont.CanEncode;
      }
    }

    private PdfCosDictionaryContainer CreateFontDictionary()
    {
      PdfCosDictionaryContainer fontDictionary = null;

      int faceIndex = (int)fontFace;
      // Face values below 100 are treated as the built-in Type1 faces described by the
      // StandardFontMetrics tables; 100 and above are handed to PdfPclFont, which supplies its
      // own dictionary, metrics, widths and codes.
      if (faceIndex < 100)
      {
        pclFont = null;
        fontDictionary = new PdfCosDictionaryContainer();
        fontDictionary[PdfNames.Type] = PdfNames.Font;
        fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
        // Only faces below 12 get an explicit /Encoding entry; faces 12 through 99 get none.
        if (faceIndex < 12)
        {
          fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
        }

        // LoadMetrics drops the first character of this same table entry to form the metrics font
        // name.
        fontDictionary[PdfNames.BaseFont] = new PdfCosName(StandardFontMetrics.BaseFontNames[faceIndex]);
        // The encoding is replaced on every rebuild, so it always matches the branch that was
        // taken.
        encoding = new PdfWinAnsiEncoding();
      }
      else
      {
        // pclFont is set only here and cleared for built-in faces, so every later
        // "pclFont == null" test means "table-backed face" and chooses between the
        // StandardFontMetrics tables and the resolver.
        pclFont = new PdfPclFont(this.fontFace, Size);
        // The as cast yields null when the dictionary from PdfPclFont is of a different type.
        fontDictionary = pclFont.FontDictionary as PdfCosDictionaryContainer;
        encoding = new PdfIdentityEncoding();
      }

      // This call must come after pclFont is assigned or cleared, because LoadMetrics chooses its
      // source by testing pclFont.
      LoadMetrics();

      return fontDictionary;
    }

    private void LoadMetrics()
    {
      if (pclFont == null)
      {
        int faceIndex = (int)fontFace;
        // Substring(1) removes the first character of the table name, which is the same string
        // used as the /BaseFont value.
        string fontName = StandardFontMetrics.BaseFontNames[faceIndex].Substring(1);
        double[] fontBoundingBox = StandardFontMetrics.FontBBoxes[faceIndex];
        double ascent = StandardFontMetrics.Ascents[faceIndex];
        double descent = StandardFontMetrics.Descents[faceIndex];
        // Leading, stem widths and maximum width are not taken from the tables; they are passed as
        // zero.
        double leading = 0;
        double capHeight = StandardFontMetrics.CapHeights[faceIndex];
        double xHeight = StandardFontMetrics.XHeights[faceIndex];
        double stemV = 0;
        double stemH = 0;
        double averageWidth = StandardFontMetrics.AverageWidths[faceIndex];
        double maximumWidth = 0;

        fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maximumWidth, fontBoundingBox);
      }
      else
      {
        // The metrics object from PdfPclFont is reused directly instead of being copied.
        fontMetrics = pclFont.Metrics;
      }
    }

    /// <summary>
    /// Gets mapped codes for the specified string.
    /// </summary>
    /// <param name="text">String to get mapped codes for.</param>
    /// <returns>Mapped codes array.</returns>
    internal override byte[] EncodeText(string text)
    {
      if (pclFont == null)
      {
        // The escaped text is wrapped in parentheses before encoding, so the returned bytes
        // include the delimiters. For example, "Hi" yields the WinAnsi bytes of "(Hi)".
        text = "(" + EscapeText(text) + ")";
        return PdfWinAnsiEncoding.Instance.Encode(text);
      }

      // Codes from PdfPclFont are returned unchanged, and no parentheses are added on this branch.
      return pclFont.EncodeText(text);
    }
  }
}
