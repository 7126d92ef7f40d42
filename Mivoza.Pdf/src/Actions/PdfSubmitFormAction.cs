using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions {
  /// <summary>
  /// Represents Pdf form submit action.
  /// </summary>
  public class PdfSubmitFormAction : PdfAction {
    /// <summary>
    /// Initializes new instance of the PdfSubmitFormAction class.
    /// </summary>
    public PdfSubmitFormAction() {
      // The action type name must be set first; readers tell a submit action from other actions by
      // this entry.
      CosAction[PdfNames.S] = PdfNames.SubmitForm;
      fields = new List<string>();
      // Clearing bit 0 here means the field list names the fields to include, not the ones to
      // exclude.
      SubmitFields = true;
      // FDF is the format used when none of the 0x04, 0x20 or 0x100 bits is set, so this clears
      // all three.
      DataFormat = PdfSubmitDataFormat.FDF;
    }

    /// <summary>
    /// Local copy of the field names. The Fields setter writes it through to the Cos array, but the
    /// getter returns this list directly, so later edits to it are not written back.
    /// </summary>
    protected List<string> fields;

    /// <summary>
    /// Used to initialize the PdfActionSubmitForm creating it from the existing Cos dictionary.
    /// </summary>
    /// <param name="cosDictionary">Cos Dictionary.</param>
    internal PdfSubmitFormAction(PdfCosDictionary cosDictionary)
      : base(cosDictionary) {
      fields = new List<string>();
      // The Fields array is optional. When it is absent the list stays empty rather than null.
      PdfCosArray cosFields = cosDictionary.GetKeyValueAsArray(PdfNames.Fields, null);
      if (cosFields != null) {
        for (int i = 0; i < cosFields.Length; i++) {
          // Entries that are not strings, such as references to field objects, are skipped, so the
          // list can be shorter than the array.
          PdfCosString fieldName = cosFields.GetElement(i) as PdfCosString;
          if (fieldName != null) {
            fields.Add(fieldName.Value);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets url to which form data will be submited.
    /// </summary>
    public string Url {
      // F may be a file specification dictionary, whose own F entry holds the URL, or a plain
      // value on the action. Both forms are read, and an empty string is returned when neither is
      // present.
      get {
        string toReturn = "";
        PdfCosDictionary cosDict = CosAction[PdfNames.F] as PdfCosDictionary;
        if (cosDict != null) {
          toReturn = cosDict.GetStringValue(PdfNames.F, "");
        } else {
          toReturn = CosAction.GetStringValue(PdfNames.F, "");
        }
        return toReturn;
      }
      set {
        // Setting the URL always stores a URL file specification dictionary, replacing a plain F
        // value if one was there.
        PdfCosDictionary cosDict = CosAction[PdfNames.F] as PdfCosDictionary;
        if (cosDict == null) {
          cosDict = new PdfCosDictionary();
          cosDict[PdfNames.FS] = PdfNames.URL;
          CosAction[PdfNames.F] = cosDict;
        }
        cosDict[PdfNames.F] = new PdfCosString(value);
      }
    }

    /// <summary>
    /// Gets or sets the PdfSubmitDataFormat.
    /// </summary>
    public PdfSubmitDataFormat DataFormat {
      get {
        PdfSubmitDataFormat toReturn = PdfSubmitDataFormat.FDF;
        // When more than one format bit is set, Pdf (0x100) wins over XFDF (0x20), which wins over
        // HTML (0x04). For example, flags 0x124 reads as Pdf.
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if ((flags & 0x100) == 0x100) {
          toReturn = PdfSubmitDataFormat.Pdf;
        } else if ((flags & 0x20) == 0x20) {
          toReturn = PdfSubmitDataFormat.XFDF;
        } else if ((flags & 0x04) == 0x04) {
          toReturn = PdfSubmitDataFormat.HTML;
        } else {
          toReturn = PdfSubmitDataFormat.FDF;
        }
        return toReturn;
      }
      set {
        // Only the three format bits change; every other flag bit is kept, so the order of
        // property sets does not matter.
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        switch (value) {
          case PdfSubmitDataFormat.FDF : {
            flags &= ~0x04;
            flags &= ~0x020;
            flags &= ~0x100;
            break;
          }
          case PdfSubmitDataFormat.HTML: {
            flags |= 0x04;
            flags &= ~0x020;
            flags &= ~0x100;
            break;
          }
          case PdfSubmitDataFormat.Pdf: {
            flags &= ~0x04;
            flags &= ~0x020;
            flags |= 0x100;
            break;
          }
          case PdfSubmitDataFormat.XFDF: {
            flags &= ~0x04;
            flags |= 0x020;
            flags &= ~0x100;
            break;
          }
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets listof the Pdf forms fields that should be submited.
    /// </summary>
    public List<string> Fields {
      get {
        return fields;
      }
      set {
        // A null list removes the Cos entry but leaves the cached list as it was, so the getter
        // still returns the old names.
        if (value == null) {
          CosAction[PdfNames.Fields] = null;
          return;
        }
        // The caller's list is kept by reference, so later changes to it show in the getter but
        // not in the Cos array.
        fields = value;
        PdfCosArray cosFields = CosAction[PdfNames.Fields] as PdfCosArray;
        if (cosFields == null) {
          cosFields = new PdfCosArray();
          CosAction[PdfNames.Fields] = cosFields;
        }
        if (cosFields != null) {
          // The array is rebuilt from scratch so it matches the new list exactly, with no stale
          // names left over.
          cosFields.Clear();
          for (int i = 0; i < fields.Count; i++) {
            PdfCosString fieldName = new PdfCosString(fields[i]);
            cosFields.Add(fieldName);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether fields submit or exclude fields.
    /// </summary>
    public bool SubmitFields {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        // Bit 0 set means "exclude the listed fields", so this returns true when the bit is clear.
        return ((flags & 0x01) != 0x01 ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          // This mask also clears every bit above 0xFFFF, though no flag used in this class lies
          // that high.
          flags &= 0xFFFE;
        } else {
          flags |= 0x01;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether fields without values should be submited.
    /// </summary>
    public bool IncludeNoValueFields {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x02) == 0x02) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x02;
        } else {
          flags &= ~0x02;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether Http GET request will be used to submit the form.
    /// </summary>
    public bool UseHttpGet {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x08) == 0x08) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x08;
        } else {
          flags &= ~0x08;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether coordinates should be submited along with form data.
    /// </summary>
    public bool SubmitCoordinates {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x010) == 0x010) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x010;
        } else {
          flags &= ~0x010;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether incremental updates should be included with form data.
    /// </summary>
    public bool IncludeAppendSaves {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x040) == 0x040) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x040;
        } else {
          flags &= ~0x040;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether the annotations should be submited with the form data.
    /// </summary>
    public bool IncludeAnnotations {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x080) == 0x080) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x080;
        } else {
          flags &= ~0x080;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether the date should be converted into PDF (canonical format) date before it is submited.
    /// </summary>
    public bool UseCanonicalDateTimeFormat {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x0200) == 0x0200) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x0200;
        } else {
          flags &= ~0x0200;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether the non user annotations should be excluded from form after it is submited.
    /// </summary>
    public bool ExcludeNonUserAnnotations {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x0400) == 0x0400) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x0400;
        } else {
          flags &= ~0x0400;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether the file specified by the url parameter should be embedded in submited form.
    /// </summary>
    public bool EmbedForm {
      get {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        return (((flags & 0x2000) == 0x2000) ? true : false);
      }
      set {
        int flags = CosAction.GetIntValue(PdfNames.Flags, 0);
        if (value == true) {
          flags |= 0x2000;
        } else {
          flags &= ~0x2000;
        }
        CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
      }
    }
  }
}
