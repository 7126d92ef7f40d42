/*
 * Exposes document-wide settings held in the PDF catalog as typed properties: version, open
 * action, document-level JavaScript triggers, document information, viewer preferences, page mode
 * and page layout. The version, page mode and layout getters read the catalog on each call and map
 * PDF names to enum values. The action, information and preference properties instead keep the
 * last value set in a field, and their setters write its COS object into the catalog. Assigning
 * null to these removes the matching catalog entry.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Standards;
using Mivoza.Pdf.DigitalSignatures;
using IO = System.IO;

namespace Mivoza.Pdf
{
  public partial class PdfFixedDocument
  {
    #region Properties

    public PdfVersion PdfVersion
    {
      get
      {
        PdfVersion ver = PdfVersion.Unknown;

				// Name values come back with their leading slash, hence the "/1.x" cases below; ""
				// is returned when the key is absent.
				string versionString = PdfFile.Catalog.GetKeyValueAsString(PdfNames.Version, "");

        // When the catalog has no Version, the file header version is used.
        if (versionString == "")
        {
          // The slash is added so a header version such as 1.7 matches the same cases as a catalog
          // name, giving "/1.7" and Version17.
          versionString = "/" + pdfFile.Parser.Version;
        }

        // Unlisted strings give Unknown.
        switch (versionString)
        {
          case "/1.0":
            ver = PdfVersion.Version10;
            break;
          case "/1.1":
            ver = PdfVersion.Version11;
            break;
          case "/1.2":
            ver = PdfVersion.Version12;
            break;
          case "/1.3":
            ver = PdfVersion.Version13;
            break;
          case "/1.4":
            ver = PdfVersion.Version14;
            break;
          case "/1.5":
            ver = PdfVersion.Version15;
            break;
          case "/1.6":
            ver = PdfVersion.Version16;
            break;
          case "/1.7":
            ver = PdfVersion.Version17;
            break;
          case "/2.0":
            ver = PdfVersion.Version20;
            break;
        }

        return ver;
      }
      set
      {
        // Unknown has no PDF name to write, so it is refused rather than falling through to the
        // default below.
        if (value == PdfVersion.Unknown)
        {
          throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
        }

        // Any value not listed falls back to 1.4.
        string strVersion = "/1.4";

        switch (value)
        {
          case PdfVersion.Version10:
            strVersion = "/1.0";
            break;
          case PdfVersion.Version11:
            strVersion = "/1.1";
            break;
          case PdfVersion.Version12:
            strVersion = "/1.2";
            break;
          case PdfVersion.Version13:
            strVersion = "/1.3";
            break;
          case PdfVersion.Version14:
            strVersion = "/1.4";
            break;
          case PdfVersion.Version15:
            strVersion = "/1.5";
            break;
          case PdfVersion.Version16:
            strVersion = "/1.6";
            break;
          case PdfVersion.Version17:
            strVersion = "/1.7";
            break;
          case PdfVersion.Version20:
            strVersion = "/2.0";
            break;
        }

        // Only the catalog entry is written; because the getter reads that entry before the
        // header, PdfVersion returns the new value afterwards.
        PdfFile.Catalog[PdfNames.Version] = new PdfCosName(strVersion);
      }
    }

    #endregion

    #region OpenAction

    /// <summary>
    /// Cache of the last value set; the getter returns it and does not read the catalog.
    /// </summary>
    private PdfAction openAction;

    public PdfAction OpenAction
    {
      get { return this.openAction; }
      set
      {
        this.openAction = value;
        if (this.openAction != null)
        {
          // Every set rewrites the catalog entry, so the field and the catalog agree as long as
          // changes go through this property.
          this.PdfFile.Catalog[PdfNames.OpenAction] = this.openAction.CosAction;
        }
        else
        {
          this.PdfFile.Catalog[PdfNames.OpenAction] = null;
        }
      }
    }

    #endregion

    #region AdditionalActions
    /// <summary>
    /// Null removes the entry, and drops the AA dictionary once it is empty.
    /// </summary>
    private void SetAdditionalAction(PdfCosName actionName, PdfAction action)
    {
      if (action != null)
      {
        // The AA dictionary is created on first use, so a document that never gets an additional
        // action has no empty AA entry.
        PdfCosDictionary aaCosDictionary = this.PdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;

        if (aaCosDictionary == null)
        {
          aaCosDictionary = new PdfCosDictionary();
          this.PdfFile.Catalog[PdfNames.AA] = aaCosDictionary;
        }

        aaCosDictionary[actionName] = action.CosAction;
      }
      else
      {
        PdfCosDictionary aaCosDictionary = this.PdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;

        if (aaCosDictionary != null)
        {
          aaCosDictionary[actionName] = null;
          // Count reaches 0 after the last action is cleared only because the null assignment
          // above removes the key.
          if (aaCosDictionary.Count == 0)
          {
            this.PdfFile.Catalog[PdfNames.AA] = null;
          }
        }
      }
    }

    private PdfJavaScriptAction beforeCloseAction;

    public PdfJavaScriptAction BeforeCloseAction
    {
      get { return this.beforeCloseAction; }
      set
      {
        this.beforeCloseAction = value;
        // Each trigger property keeps its own field and owns one key of the catalog AA dictionary:
        // WC here, and WS, DS, WP and DP for the others.
        SetAdditionalAction(PdfNames.WC, this.beforeCloseAction);
      }
    }

    private PdfJavaScriptAction beforeSaveAction;

    public PdfJavaScriptAction BeforeSaveAction
    {
      get { return this.beforeSaveAction; }
      set
      {
        this.beforeSaveAction = value;
        SetAdditionalAction(PdfNames.WS, this.beforeSaveAction);
      }
    }

    private PdfJavaScriptAction afterSaveAction;

    public PdfJavaScriptAction AfterSaveAction
    {
      get { return this.afterSaveAction; }
      set
      {
        this.afterSaveAction = value;
        SetAdditionalAction(PdfNames.DS, this.afterSaveAction);
      }
    }

    private PdfJavaScriptAction beforePrintAction;

    public PdfJavaScriptAction BeforePrintAction
    {
      get { return this.beforePrintAction; }
      set
      {
        this.beforePrintAction = value;
        SetAdditionalAction(PdfNames.WP, this.beforePrintAction);
      }
    }

    private PdfJavaScriptAction afterPrintAction;

    public PdfJavaScriptAction AfterPrintAction
    {
      get { return this.afterPrintAction; }
      set
      {
        this.afterPrintAction = value;
        SetAdditionalAction(PdfNames.DP, this.afterPrintAction);
      }
    }

    #endregion

    #region DocumentInformation
    private PdfDocumentInformation documentInformation;

    public PdfDocumentInformation DocumentInformation
    {
      get
      {
        return this.documentInformation;
      }

      set
      {
        // Assigning the instance already held does nothing, so the file's Info entry is not
        // written again.
        if (this.documentInformation != value)
        {
          this.documentInformation = value;

          if (this.documentInformation != null)
          {
            // Setting null also removes the catalog Metadata stream.
            this.PdfFile.Info = this.documentInformation.CosContainer;
          }
          else
          {
            this.PdfFile.Info = null;
            this.PdfFile.Catalog[PdfNames.Metadata] = null;
          }
        }
      }
    }

    #endregion DocumentInformation

    #region ViewerPreferences
    private PdfViewerPreferences viewerPreferences;

    public PdfViewerPreferences ViewerPreferences
    {
      get
      {
        return this.viewerPreferences;
      }

      set
      {
        // As with DocumentInformation, assigning the same instance again writes nothing; a new one
        // stores its CosDictionary under ViewerPreferences.
        if (this.viewerPreferences != value)
        {
          this.viewerPreferences = value;

          if (this.viewerPreferences != null)
          {
            this.PdfFile.Catalog[PdfNames.ViewerPreferences] = this.viewerPreferences.CosDictionary;
          }
          else
          {
            this.PdfFile.Catalog[PdfNames.ViewerPreferences] = null;
          }
        }
      }
    }

    #endregion

    #region DisplayMode

    public PdfDisplayMode DisplayMode
    {
      get
      {
        PdfDisplayMode mode = PdfDisplayMode.UseNone;

				// A missing PageMode reads as "/UseNone", and any name not matched below also
				// yields UseNone.
				string dm = PdfFile.Catalog.GetKeyValueAsString(PdfNames.PageMode, "/UseNone");

        if (dm == "/UseNone")
        {
          mode = PdfDisplayMode.UseNone;
        }
        else if (dm == "/UseOutlines")
        {
          mode = PdfDisplayMode.UseOutlines;
        }
        else if (dm == "/UseThumbs")
        {
          mode = PdfDisplayMode.UseThumbs;
        }
        else if (dm == "/FullScreen")
        {
          mode = PdfDisplayMode.FullScreen;
        }
        else if (dm == "/UseOC")
        {
          mode = PdfDisplayMode.UseOC;
        }
        else if (dm == "/UseAttachments")
        {
          mode = PdfDisplayMode.UseAttachments;
        }

        return mode;
      }
      // The comparison goes through the getter, so setting UseNone while the catalog holds an
      // unrecognized PageMode writes nothing and that entry stays. A new value such as UseOutlines
      // is written as the name /UseOutlines.
      set
      {
        // Writes only on change, so reading back the default does not add a PageMode entry.
        if (this.DisplayMode != value)
        {
          // The enum member name must match the PDF name exactly.
          this.PdfFile.Catalog[PdfNames.PageMode] = new PdfCosName("/" + value.ToString());
        }
      }
    }
    #endregion

    #region PageLayout
    public PdfPageLayout PageLayout
    {
      get
      {
        PdfPageLayout layout = PdfPageLayout.SinglePage;

				// Looked up by the literal key "/PageLayout"; a missing or unmatched value yields
				// SinglePage.
				string pl = PdfFile.Catalog.GetStringValue("/PageLayout", "/SinglePage");

        if (pl == "/SinglePage")
        {
          layout = PdfPageLayout.SinglePage;
        }
        else if (pl == "/OneColumn")
        {
          layout = PdfPageLayout.OneColumn;
        }
        else if (pl == "/TwoColumnLeft")
        {
          layout = PdfPageLayout.TwoColumnLeft;
        }
        else if (pl == "/TwoColumnRight")
        {
          layout = PdfPageLayout.TwoColumnRight;
        }
        else if (pl == "/TwoPageLeft")
        {
          layout = PdfPageLayout.TwoPageLeft;
        }
        else if (pl == "/TwoPageRight")
        {
          layout = PdfPageLayout.TwoPageRight;
        }

        return layout;
      }
      set
      {
        // As with DisplayMode, only a change from the current reading writes the entry, so setting
        // SinglePage leaves an unrecognized layout in place.
        if (this.PageLayout != value)
        {
          // The enum member name becomes the PDF name, so TwoPageLeft is written as /TwoPageLeft.
          this.PdfFile.Catalog[PdfNames.PageLayout] = new PdfCosName("/" + value.ToString());
        }
      }
    }
    #endregion
  }
}
