/*
 * Keeps the catalog's /OCProperties entry in step with the optional content model and rebuilds its
 * default configuration at save time. The property setter writes or removes the catalog entry at
 * once. UpdateOptionalContentProperties, called by Save and EndSave, recomputes /Order, /AS and
 * the default state lists from the groups. Page labeling ranges are also loaded here.
 */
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
    private Mivoza.Pdf.Graphics.OptionalContent.PdfOptionalContentProperties optionalContentProperties;

    public Mivoza.Pdf.Graphics.OptionalContent.PdfOptionalContentProperties OptionalContentProperties
    {
      get { return this.optionalContentProperties; }
      set
      {
        this.optionalContentProperties = value;
        if (this.optionalContentProperties != null)
        {
          this.pdfFile.Catalog[PdfNames.OCProperties] = this.optionalContentProperties.CosDictionary;
        }
        else
        {
          this.pdfFile.Catalog[PdfNames.OCProperties] = null;
        }
      }
    }

    /// <summary>
    /// Regenerates the default configuration /D from the current groups. Each group joins the
    /// default-on or default-off list by its DefaultState, and the locked list when Locked. Its
    /// dictionary joins the View, Print and Export usage lists unless its state for that event is a
    /// Never value. Example: three groups, one of them NeverPrint, give a print list of two and
    /// view and export lists of three. /Order is rebuilt from the display tree, and /AS gets one
    /// usage dictionary per non-empty list; if all three lists are empty, /AS is left as it was.
    /// </summary>
    private void UpdateOptionalContentProperties()
    {
      // Saved so that the else branch can restore it, so removing /OCProperties when there are no
      // groups does not by itself leave the catalog marked as modified.
      bool modified = this.pdfFile.Catalog.IsModified;
      if (this.optionalContentProperties != null && this.optionalContentProperties.OptionalContentGroups.Count > 0)
      {
        PdfCosArray viewGroups = new PdfCosArray();
        PdfCosArray printGroups = new PdfCosArray();
        PdfCosArray exportGroups = new PdfCosArray();
        for (int i = 0; i < this.optionalContentProperties.OptionalContentGroups.Count; i++)
        {
          if (this.optionalContentProperties.OptionalContentGroups[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
          {
            this.optionalContentProperties.DefaultOnGroups.Add(this.optionalContentProperties.OptionalContentGroups[i]);
          }
          else
          {
            this.optionalContentProperties.DefaultOffGroups.Add(this.optionalContentProperties.OptionalContentGroups[i]);
          }
          if (this.optionalContentProperties.OptionalContentGroups[i].Locked)
          {
            this.optionalContentProperties.LockedGroups.Add(this.optionalContentProperties.OptionalContentGroups[i]);
          }
          if (this.optionalContentProperties.OptionalContentGroups[i].VisibilityState != PdfOptionalContentGroupVisibilityState.NeverVisible)
          {
            viewGroups.Add(this.optionalContentProperties.OptionalContentGroups[i].CosObject);
          }
          if (this.optionalContentProperties.OptionalContentGroups[i].PrintState != PdfOptionalContentGroupPrintState.NeverPrint)
          {
            printGroups.Add(this.optionalContentProperties.OptionalContentGroups[i].CosObject);
          }
          if (this.optionalContentProperties.OptionalContentGroups[i].ExportState != PdfOptionalContentGroupExportState.NeverExport)
          {
            exportGroups.Add(this.optionalContentProperties.OptionalContentGroups[i].CosObject);
          }
        }
        PdfCosDictionary defaultConfig = this.optionalContentProperties.CosDictionary[PdfNames.D] as PdfCosDictionary;
        defaultConfig[PdfNames.Order] = this.optionalContentProperties.DisplayTree.BuildDisplayTreeCosObject();
        PdfCosArray usageApplications = null;
        // usageApplications is created only when at least one list has entries, which is also the
        // condition under which each block below adds to it.
        if (viewGroups.Length > 0 || printGroups.Length > 0 || exportGroups.Length > 0)
        {
          usageApplications = new PdfCosArray();
          defaultConfig[PdfNames.AS] = usageApplications;
        }
        if (viewGroups.Length > 0)
        {
          PdfCosArray category = new PdfCosArray();
          category.Add(PdfNames.View);
          PdfCosDictionary usage = new PdfCosDictionary();
          // Each usage dictionary ties an event to the groups it governs and to a /Category that
          // names the matching usage entry, here View; the print and export blocks do the same for
          // their events.
          usage[PdfNames.Event] = PdfNames.View;
          usage[PdfNames.OCGs] = viewGroups;
          usage[PdfNames.Category] = category;
          usageApplications.Add(usage);
        }
        if (printGroups.Length > 0)
        {
          PdfCosArray category = new PdfCosArray();
          category.Add(PdfNames.Print);
          PdfCosDictionary usage = new PdfCosDictionary();
          usage[PdfNames.Event] = PdfNames.Print;
          usage[PdfNames.OCGs] = printGroups;
          usage[PdfNames.Category] = category;
          usageApplications.Add(usage);
        }
        if (exportGroups.Length > 0)
        {
          PdfCosArray category = new PdfCosArray();
          category.Add(PdfNames.Export);
          PdfCosDictionary usage = new PdfCosDictionary();
          usage[PdfNames.Event] = PdfNames.Export;
          usage[PdfNames.OCGs] = exportGroups;
          usage[PdfNames.Category] = category;
          usageApplications.Add(usage);
        }
      }
      else
      {
        this.pdfFile.Catalog[PdfNames.OCProperties] = null;
        this.pdfFile.Catalog.IsModified = modified;
      }
    }

    private void LoadPageLabelingRanges()
    {
      this.pageLabelingRanges = new PdfPageLabelingRangeCollection(this.pdfFile.Catalog);
    }
  }
}
