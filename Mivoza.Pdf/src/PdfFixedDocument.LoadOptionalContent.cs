/*
 * Reads the catalog's /OCProperties into the document's optional content model, then links each
 * page to the groups its resources use. For each page, the entries of Resources/Properties whose
 * /Type is /OCG are matched to a document-level group by their dictionary, and the matches are
 * added to the page's group list.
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
    private void LoadOptionalContentProperties()
    {
      PdfCosDictionary oCProperties = this.pdfFile.Catalog[PdfNames.OCProperties] as PdfCosDictionary;
      if (oCProperties != null)
      {
        this.optionalContentProperties = new PdfOptionalContentProperties(oCProperties);
        for (int h = 0; h < this.pages.Count; h++)
        {
          PdfCosDictionary resources = this.pages[h].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
          if (resources != null)
          {
            PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
            if (properties != null)
            {
              // The page's group list is opened for writing only while it is filled here and is
              // closed again afterwards.
              this.pages[h].OptionalContentGroups.Modifiable = true;
              string[] keys = properties.Keys;
              PdfCosDictionary content;
              string type;
              PdfOptionalContentGroup optionalContentGroup;
              foreach (string key in keys)
              {
                content = properties[key] as PdfCosDictionary;
                if (content != null)
                {
                  // Entries without /Type read as an empty string and are skipped, as are /OCG
                  // dictionaries with no matching group in the catalog.
                  type = content.GetKeyValueAsString(PdfNames.Type, "");
                  if (type == "/OCG")
                  {
                    optionalContentGroup = this.optionalContentProperties.OptionalContentGroups.GetOptionalContentGroupForCosObject(content);
                    if (optionalContentGroup != null)
                    {
                      this.pages[h].OptionalContentGroups.Add(optionalContentGroup);
                    }
                  }
                }
              }
              this.pages[h].OptionalContentGroups.Modifiable = false;
            }
          }
        }
      }
    }
  }
}
