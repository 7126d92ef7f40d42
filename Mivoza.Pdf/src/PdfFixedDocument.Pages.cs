/*
 * Holds the document's page collection and, once the pages exist, binds the targets of link
 * annotations to the page objects they point at. For each page it loads that page's annotations.
 * For each link it takes the first entry of the destination's array, looks up that dictionary's
 * position in Pages and stores the matching page on the destination. A GoTo action on the link is
 * used when its destination is not a named one; otherwise the link's own destination is tried.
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
    #region PdfPages
    private PdfPageCollection pages;

    public PdfPageCollection Pages
    {
      get
      {
        return this.pages;
      }
    }

    /// <summary>
    /// Binds link targets on every page; needs pages loaded first.
    /// </summary>
    private void LoadPageAnnotations()
    {
      for (int i = 0; i < this.pages.Count; i++)
      {
        this.pages[i].LoadAnnotations();

        PdfAnnotationCollection annots = this.pages[i].Annotations;

        for (int j = 0; j < annots.Count; j++)
        {
          PdfLinkAnnotation link = annots[j] as PdfLinkAnnotation;

          if (link != null)
          {
            PdfGoToAction action = link.Action as PdfGoToAction;

            // Named targets are skipped here and resolved through the named destinations.
            if (action != null && action.Destination != null && action.Destination.Type != PdfDestinationType.NamedDestination)
            {
              // Only a page dictionary in the first entry can be matched; any other kind of entry
              // leaves the destination without a page.
              PdfCosDictionary pageDictionary = action.Destination.DestinationArray[0] as PdfCosDictionary;

              if (pageDictionary != null)
              {
                // IndexOfPageDictionary gives -1 when the dictionary belongs to no page in the
                // collection, and the destination is then left unbound.
                int pageIndex = this.Pages.IndexOfPageDictionary(pageDictionary);

                // The index is also checked against the page count to guard against stale lookups.
                if (pageIndex != -1 && pageIndex < this.Pages.Count)
                {
                  (action.Destination as PdfPageDirectDestination).Page = this.Pages[pageIndex];
                }
              }
            }
            else
            {
              // This branch also runs for named GoTo targets and for actions of other types, and
              // it binds the link's own destination only when that is a direct page destination.
              PdfPageDirectDestination dest = link.Destination as PdfPageDirectDestination;

              if (dest != null)
              {
                PdfCosDictionary pageDictionary = dest.DestinationArray[0] as PdfCosDictionary;

                if (pageDictionary != null)
                {
                  int pageIndex = this.Pages.IndexOfPageDictionary(pageDictionary);

                  if (pageIndex != -1 && pageIndex < this.Pages.Count)
                  {
                    dest.Page = this.Pages[pageIndex];
                  }
                }
              }
            }
          }
        }
      }
    }

    #endregion PdfPages
  }
}
