/*
 * Keeps the catalog's /Extensions entry in step with the VersionExtension property and holds the
 * save steps that fold the object model back into the catalog before writing. The name-tree steps
 * write only when their collection has entries. The removal steps restore the catalog's modified
 * flag, so dropping an empty entry does not by itself mark the catalog as modified.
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
using Mivoza.Pdf.Pcl;
using IO = System.IO;

namespace Mivoza.Pdf
{
  public partial class PdfFixedDocument
  {
    private PdfVersionExtension versionExtension;

    public PdfVersionExtension VersionExtension
    {
      get
      {
        return this.versionExtension;
      }

      // Acts only when a different object is assigned. A non-null value is stored under its
      // ExtensionDeveloperID in /Extensions, which is created if missing. An existing entry keeps
      // its own dictionary and only has ExtensionLevel and BaseVersion overwritten. Setting null
      // clears those two keys from the ADBE entry but leaves the entry itself in place.
      set
      {
        if (this.versionExtension != value)
        {
          this.versionExtension = value;

          if (this.versionExtension != null)
          {
            PdfCosDictionary extensions = this.PdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;

            if (extensions == null)
            {
              extensions = new PdfCosDictionary();
              this.PdfFile.Catalog[PdfNames.Extensions] = extensions;
            }

            PdfCosDictionary extDict = extensions[this.versionExtension.ExtensionDeveloperID] as PdfCosDictionary;

            if (extDict == null)
            {
              extensions[this.versionExtension.ExtensionDeveloperID] = this.versionExtension.CosDictionary;
            }
            else
            {
              extDict[PdfNames.ExtensionLevel] = this.versionExtension.CosDictionary[PdfNames.ExtensionLevel];
              extDict[PdfNames.BaseVersion] = this.versionExtension.CosDictionary[PdfNames.BaseVersion];
            }
          }
          else
          {
            PdfCosDictionary extensions = this.PdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;

            if (extensions != null)
            {
              PdfCosDictionary ext = extensions[PdfNames.ADBE] as PdfCosDictionary;

              if (ext != null)
              {
                ext[PdfNames.ExtensionLevel] = null;
                ext[PdfNames.BaseVersion] = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads only the ADBE entry of /Extensions; entries under other developer keys are not loaded
    /// into the property.
    /// </summary>
    private void LoadVersionExtension()
    {
      PdfCosDictionary extensionsCosDictionary = this.PdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;

      if (extensionsCosDictionary != null)
      {
        PdfCosDictionary versionCosDictionary = extensionsCosDictionary[PdfNames.ADBE] as PdfCosDictionary;

        if (versionCosDictionary != null)
        {
          this.versionExtension = new PdfVersionExtension(versionCosDictionary);
        }
      }
    }

    /// <summary>
    /// Merges each top-level field's /DR into the AcroForm /DR and writes the result back. Each
    /// field's /Parent key is removed while its modified flag is kept, so this step alone does not
    /// mark the field as changed.
    /// </summary>
    private void MergeFormResources()
    {
      if (this.Form != null)
      {
        PdfCosDictionary formDA = this.Form.AcroForm[PdfNames.DR] as PdfCosDictionary;

        if (this.Form != null)
        {
          PdfCosArray fields = this.Form.AcroForm[PdfNames.Fields] as PdfCosArray;

          if (fields != null)
          {
            for (int i = 0; i < fields.Length; i++)
            {
              PdfCosDictionary field = fields[i] as PdfCosDictionary;

              if (field != null)
              {
                bool modified = field.IsModified;
                field[PdfNames.Parent] = null;
                field.IsModified = modified;

                PdfCosDictionary fieldDA = field[PdfNames.DR] as PdfCosDictionary;

                if (fieldDA != null)
                {
                  formDA = PageCoordinateHelper.MergeResources(formDA, fieldDA);
                }
              }
            }
          }

          this.Form.AcroForm[PdfNames.DR] = formDA;
        }
      }
    }

    /// <summary>
    /// Nothing is written when there are no blocks, so an existing JavaScript name tree is then
    /// left as it is.
    /// </summary>
    private void UpdateJavaScriptBlocks()
    {
      if (this.javaScriptBlocks != null && this.javaScriptBlocks.Count > 0)
      {
        PdfCosDictionary names = this.pdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;

        if (names == null)
        {
          names = new PdfCosDictionary();
          this.pdfFile.Catalog[PdfNames.Names] = names;
        }

        PdfCosDictionary javaScriptCosDictionary = names[PdfNames.JavaScript] as PdfCosDictionary;

        if (javaScriptCosDictionary == null)
        {
          javaScriptCosDictionary = new PdfCosDictionaryContainer();
          names[PdfNames.JavaScript] = javaScriptCosDictionary;
        }

        // Must run before reading CosContainer, which holds the name array built by this call.
        this.javaScriptBlocks.SortByName();

        javaScriptCosDictionary[PdfNames.Names] = this.javaScriptBlocks.CosContainer;
      }
    }

    private void UpdateNamedDestinations()
    {
      if (this.namedDestinations != null && this.namedDestinations.Count > 0)
      {
        PdfCosDictionary names = this.pdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;

        if (names == null)
        {
          names = new PdfCosDictionary();
          this.pdfFile.Catalog[PdfNames.Names] = names;
        }

        PdfCosDictionary destsCosDictionary = names[PdfNames.Dests] as PdfCosDictionary;

        if (destsCosDictionary == null)
        {
          destsCosDictionary = new PdfCosDictionaryContainer();
          names[PdfNames.Dests] = destsCosDictionary;
        }

        // The flat names array replaces the tree: /Kids is cleared so that only /Names remains.
        this.namedDestinations.BuildNamesArray();

        destsCosDictionary[PdfNames.Names] = this.namedDestinations.NamesArray;
        destsCosDictionary[PdfNames.Kids] = null;
      }
    }

    /// <summary>
    /// Follows the pattern of UpdateJavaScriptBlocks for the EmbeddedFiles name tree; the
    /// attachments are sorted by name before their container is stored.
    /// </summary>
    protected override void UpdateFileAttachments()
    {
      if (this.fileAttachments != null && this.fileAttachments.Count > 0)
      {
        PdfCosDictionary names = this.PdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;

        if (names == null)
        {
          names = new PdfCosDictionary();
          this.PdfFile.Catalog[PdfNames.Names] = names;
        }

        PdfCosDictionary embeddedFilesCosDictionary = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

        if (embeddedFilesCosDictionary == null)
        {
          embeddedFilesCosDictionary = new PdfCosDictionaryContainer();
          names[PdfNames.EmbeddedFiles] = embeddedFilesCosDictionary;
        }

        this.fileAttachments.SortByName();

        embeddedFilesCosDictionary[PdfNames.Names] = this.fileAttachments.CosContainer;
      }
    }

    /// <summary>
    /// Acts only on the placeholder that LoadOutline creates, recognized by its marker key. It
    /// drops the entry when the outline is still empty and removes the marker in either case; a
    /// loaded /Outlines without the marker is left alone.
    /// </summary>
    private void RemoveEmptyOutlines()
    {
      PdfCosDictionary ctDictionary = this.pdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;

      if (ctDictionary != null)
      {
					if (ctDictionary["/Source:MIVOZA.Pdf"] != null)
        {
          bool modified = this.pdfFile.Catalog.IsModified;
          if (this.Outline.Count == 0)
          {
            this.pdfFile.Catalog[PdfNames.Outlines] = null;
          }
					ctDictionary["/Source:MIVOZA.Pdf"] = null;
          this.pdfFile.Catalog.IsModified = modified;
        }
      }
    }

    /// <summary>
    /// With no labeling ranges, /PageLabels is removed without changing the catalog's modified
    /// flag.
    /// </summary>
    private void RemoveEmptyPageLabels()
    {
      if (this.pageLabelingRanges.Count == 0)
      {
        bool modified = this.pdfFile.Catalog.IsModified;
        this.PdfFile.Catalog[PdfNames.PageLabels] = null;
        this.pdfFile.Catalog.IsModified = modified;
      }
    }

    /// <summary>
    /// XMP is refreshed from the document information only when both exist.
    /// </summary>
    private void UpdateXmpMetadata()
    {
      if (this.xmpMetadata != null && this.documentInformation != null)
      {
        this.xmpMetadata.UpdateFromDocumentInformation(this.documentInformation);
      }
    }

    private void OnAfterSave(IO::Stream outputStream)
    {
    }

    /// <summary>
    /// Writes the font programs and ToUnicode maps of the fonts used on each page, now that the
    /// glyphs used are known.
    /// </summary>
    private void OnBeforeSave()
    {
      if (this.pages != null)
      {
        for (int i = 0; i < this.pages.Count; i++)
        {
          // Pages whose content container has no Resources dictionary are skipped.
          PdfCosDictionary resources = this.pages[i].ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
          if (resources != null)
          {
            PageCoordinateHelper.FinalizeFontSubsets(resources);
          }
        }
      }
    }
  }
}
