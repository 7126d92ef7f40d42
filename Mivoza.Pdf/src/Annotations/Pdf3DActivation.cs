using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations {
  /// <summary>
  /// Represents Pdf 3D model activation dictionary.
  /// </summary>
  public class Pdf3DActivation : Pdf3DEntity {
    /// <summary>
    /// Initializes a new instance of the Pdf3DActivation class.
    /// </summary>
    public Pdf3DActivation() {
      // The property setters write these defaults straight into the new dictionary, so the
      // defaults are stored explicitly rather than left implied.
      ActivationMode = Pdf3DActivationMode.ExplicitActivation;
      ActivationState = Pdf3DActivationState.Live;
      DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
      DeactivationState = Pdf3DDeactivationState.Uninstantiated;
      ShowToolbar = true;
      ShowUserInterface = false;
    }

    internal Pdf3DActivation(PdfCosDictionary cosDictionary) : base(cosDictionary) {}

    /// <summary>
    /// Gets or sets a value specifing the annotation activation mode.
    /// </summary>
    public Pdf3DActivationMode ActivationMode {
      get {
        Pdf3DActivationMode toReturn = Pdf3DActivationMode.ExplicitActivation;
        // An unknown or missing A value reads as ExplicitActivation.
        string strA = CosDictionary.GetStringValue(PdfNames.A, "");
        switch (strA) {
          case PdfNames.PO: {
            toReturn = Pdf3DActivationMode.PageOpen;
            break;
          }
          case PdfNames.PV: {
            toReturn = Pdf3DActivationMode.PageVisible;
            break;
          }
          case PdfNames.XA: {
            toReturn = Pdf3DActivationMode.ExplicitActivation;
            break;
          }
        }
        return toReturn;
      }
      set {
        string strA = PdfNames.XA;
        switch (value) {
          case Pdf3DActivationMode.PageOpen: {
            strA = PdfNames.PO;
            break;
          }
          case Pdf3DActivationMode.PageVisible: {
            strA = PdfNames.PV;
            break;
          }
        }
        CosDictionary[PdfNames.A] = PdfNames.GetMatchingName(strA);
      }
    }

    /// <summary>
    /// Gets or sets value specifing the annotation activation state.
    /// </summary>
    public Pdf3DActivationState ActivationState {
      get {
        string strAIS = CosDictionary.GetStringValue(PdfNames.AIS, PdfNames.L);
        // Any stored value other than L, including I, reads as Instantiated. A missing entry
        // defaults to L, which reads as Live.
        Pdf3DActivationState toReturn = ((strAIS == PdfNames.L) ? Pdf3DActivationState.Live : Pdf3DActivationState.Instantiated);
        return toReturn;
      }
      set {
        string strAIS = ((value == Pdf3DActivationState.Live) ? PdfNames.L : PdfNames.I);
        CosDictionary[PdfNames.AIS] = PdfNames.GetMatchingName(strAIS);
      }
    }

    /// <summary>
    /// Gets or sets value specifing the annotation deactivation mode.
    /// </summary>
    public Pdf3DDeactivationMode DeactivationMode {
      get {
        // A missing or unknown D value reads as ExplicitDeactivation.
        Pdf3DDeactivationMode toReturn = Pdf3DDeactivationMode.ExplicitDeactivation;
        string strD = CosDictionary.GetStringValue(PdfNames.D, "");
        switch (strD) {
          case PdfNames.PC: {
            toReturn = Pdf3DDeactivationMode.PageClose;
            break;
          }
          case PdfNames.PI: {
            toReturn = Pdf3DDeactivationMode.PageInvisible;
            break;
          }
        }
        return toReturn;
      }
      set {
        // Any mode not listed below is written as XD.
        string strD = PdfNames.XD;
        switch (value) {
          case Pdf3DDeactivationMode.PageClose: {
            strD = PdfNames.PC;
            break;
          }
          case Pdf3DDeactivationMode.PageInvisible: {
            strD = PdfNames.PI;
            break;
          }
        }
        CosDictionary[PdfNames.D] = PdfNames.GetMatchingName(strD);
      }
    }

    /// <summary>
    /// Gets or sets value specifing the annotation deactivation state.
    /// </summary>
    public Pdf3DDeactivationState DeactivationState {
      get {
        // A missing or unknown DIS value reads as Uninstantiated, and the setter writes U for that
        // state.
        Pdf3DDeactivationState toReturn = Pdf3DDeactivationState.Uninstantiated;
        string strDIS = CosDictionary.GetStringValue(PdfNames.DIS, "");
        switch (strDIS) {
          case PdfNames.L: {
            toReturn = Pdf3DDeactivationState.Live;
            break;
          }
          case PdfNames.I: {
            toReturn = Pdf3DDeactivationState.Instantiated;
            break;
          }
        }
        return toReturn;
      }
      set {
        string strDIS = PdfNames.U;
        switch (value) {
          case Pdf3DDeactivationState.Live: {
            strDIS = PdfNames.L;
            break;
          }
          case Pdf3DDeactivationState.Instantiated: {
            strDIS = PdfNames.I;
            break;
          }
        }
        CosDictionary[PdfNames.DIS] = PdfNames.GetMatchingName(strDIS);
      }
    }

    /// <summary>
    /// Gets or sets value specifing whether specfic 3D controlls should be shown after activate the annotation.
    /// </summary>
    public bool ShowToolbar {
      get {
        return CosDictionary.GetBoolValue(PdfNames.TB, true);
      }
      set {
        CosDictionary[PdfNames.TB] = new PdfCosBoolean(value);
      }
    }

    /// <summary>
    /// Gets or sets value specifing whether the user interface should be shown after activate the annotation.
    /// </summary>
    public bool ShowUserInterface {
      get {
        // NP also defaults to true when absent, while the constructor writes false for it.
        return CosDictionary.GetBoolValue(PdfNames.NP, true);
      }
      set {
        CosDictionary[PdfNames.NP] = new PdfCosBoolean(value);
      }
    }
  }
}
