using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations {
  /// <summary>
  /// Represents Pdf 3d entity dictionary.
  /// </summary>
  public abstract class Pdf3DEntity {
    /// <summary>
    /// Initializes a new instance of the Pdf3DEntity class.
    /// </summary>
    public Pdf3DEntity() {
      // A new entity starts with an empty dictionary of its own.
      cosDictionary = new PdfCosDictionaryContainer();
    }

    /// <summary>
    /// Used to construct PdfCos3DEntity based on existing Cos dictionary.
    /// </summary>
    /// <param name="cosDictionary">Cos 3D entity dictionary.</param>
    internal Pdf3DEntity(PdfCosDictionary cosDictionary) {
      // Wraps the given dictionary without copying it, so changes made through this object change
      // the caller's document.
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
  }
}
