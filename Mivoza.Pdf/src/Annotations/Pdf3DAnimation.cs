using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations {
  /// <summary>
  /// Represents Pdf 3D animation style dictionary.
  /// </summary>
  public class Pdf3DAnimation {
    /// <summary>
    /// Initializes a new instance of the Pdf3DAnimation class.
    /// </summary>
    public Pdf3DAnimation() {
      cosDictionary = new PdfCosDictionaryContainer();
      // Type, Subtype and TM are written at creation, so a new style is stored as no animation at
      // normal speed.
      cosDictionary[PdfNames.Type] = PdfNames._3DAnimationStyle;
      cosDictionary[PdfNames.Subtype] = PdfNames.None;
      cosDictionary[PdfNames.TM] = new PdfCosNumber(1d);
    }

    /// <summary>
    /// Used to construct PdfCos3DAnimation based on existing Cos dictionary.
    /// </summary>
    /// <param name="cosDictionary">Resource to construct from.</param>
    internal Pdf3DAnimation(PdfCosDictionary cosDictionary) {
      this.cosDictionary = cosDictionary;
    }

    PdfCosDictionary cosDictionary;

    internal PdfCosDictionary CosDictionary {
      get {
        return cosDictionary;
      }
      set {
        cosDictionary = value;
      }
    }

    /// <summary>
    /// Gets or sets value indicating animation style.
    /// </summary>
    public Pdf3DAnimationStyle Style {
      get {
        Pdf3DAnimationStyle toReturn = Pdf3DAnimationStyle.None;
        // A subtype that is not recognised reads as None.
        string strSubType = cosDictionary.GetStringValue(PdfNames.Subtype, PdfNames.None);
        if (strSubType == PdfNames.None) {
          toReturn = Pdf3DAnimationStyle.None;
        } else if (strSubType == PdfNames.Linear) {
          toReturn = Pdf3DAnimationStyle.Linear;
        } else if (strSubType == PdfNames.Oscillating) {
          toReturn = Pdf3DAnimationStyle.Oscillating;
        }
        return toReturn;
      }
      set {
        // The enum member name becomes the PDF name, so the enum names must match the Subtype
        // names exactly.
        cosDictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
      }
    }

    /// <summary>
    /// Gets or sets how many times the animation should be played.
    /// </summary>
    public int PlayCount {
      get {
        // A missing PC entry reads as 0.
        return cosDictionary.GetIntValue(PdfNames.PC, 0);
      }
      set {
        cosDictionary[PdfNames.PC] = new PdfCosNumber(value);
      }
    }

    /// <summary>
    /// Gets or sets multiplyer for animation speed.
    /// </summary>
    public double TimeMultiplier {
      get {
        return cosDictionary.GetNumberValue(PdfNames.TM, 1d);
      }
      set {
        // Zero or negative speeds are replaced with 1, so the stored multiplier is always
        // positive.
        if (value <= 0d) {
          value = 1d;
        }
        cosDictionary[PdfNames.TM] = new PdfCosNumber(value);
      }
    }
  }
}
