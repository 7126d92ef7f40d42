/*
 * Merges another PDF into this document: its pages are inserted at a chosen index, then its
 * outline, named destinations, JavaScript blocks, file attachments and optional content display
 * order are carried over. Destinations that point by page number into the inserted file are
 * rebased by the insertion index, first inside the named destinations and then in link annotations
 * and outline items. Links and outline items that refer by name take the rebased named
 * destination. Name clashes with existing JavaScript blocks and attachments are resolved by
 * appending suffixes.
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
using Mivoza.Pdf.Pcl;
using IO = System.IO;

namespace Mivoza.Pdf
{
  public partial class PdfFixedDocument
  {
    /// <summary>
    /// Passes the current page and outline counts as insertion indexes, so the external pages and
    /// top-level outline items go at the end.
    /// </summary>
    public void AppendFile(IO::Stream stream)
    {
      InsertFile(this.Pages.Count, this.Outline.Count, stream);
    }

    public void InsertFile(int pageIndex, int outlineIndex, IO::Stream stream)
    {
      PdfFile externalDocument = new PdfFile(stream);
      PdfPage newPage = null;

      //inserting
      for (int i = 0; i < externalDocument.PageCount; i++)
      {
        // External page i lands at pageIndex + i, so inserting 3 pages at index 2 places them at
        // 2, 3 and 4 and pushes the former page 2 to index 5.
        newPage = externalDocument.LoadPage(i, true);
        this.Pages.Insert(pageIndex + i, newPage);
      }

      //append outlines
      PdfOutlineItemCollection externalDocumentOutlines = externalDocument.ExtractOutlines();

      //FIX the page numbers for named destinations
      PdfNamedDestinationCollection externalNamedDestinations = externalDocument.ExtractNamedDestinations(true);
      // This shift must happen before the fix-up calls below, because links and outline items that
      // refer by name receive these destination objects as they stand. Example: inserting at index
      // 4, a name pointing to external page 1 then points to page 5.
      for (int i = 0; i < externalNamedDestinations.Count; i++)
      {
        PdfPageNumberDestination pageNumberDestination = externalNamedDestinations[i].Destination as PdfPageNumberDestination;
        if (pageNumberDestination != null)
        {
          pageNumberDestination.PageNumber += pageIndex;
        }
      }

      //pages annots pagenumber destinations and named destinations fixup
      this.FixPageAnnotationDestinations(this, pageIndex, externalDocument.PageCount, externalNamedDestinations);

      //outlines destination fixup
      this.FixOutlineDestinations(this, pageIndex, externalDocumentOutlines, externalNamedDestinations);

      //append outlines
      for (int i = 0; i < externalDocumentOutlines.Count; i++)
      {
        // Items keep their external order from outlineIndex onward; their destinations were
        // already rebased by FixOutlineDestinations.
        this.Outline.Insert(i + outlineIndex, externalDocumentOutlines[i]);
      }

      //append javascript fragments
      PdfJavaScriptBlockCollection externalDocumentJavaScriptBlocks = externalDocument.ExtractJavaScriptFragments();

      int suffix = 0;

      for (int i = 0; i < externalDocumentJavaScriptBlocks.Count; i++)
      {
        suffix = 0;
        // On a clash "_0" is appended, then "_" plus an increasing counter is appended to the
        // already extended name. If "init" and "init_0" exist, the block becomes "init_0_1"; if
        // that exists too, "init_0_1_2". Names are checked against this document's blocks,
        // including blocks added earlier in this loop.
        if (this.JavaScriptBlocks[externalDocumentJavaScriptBlocks[i].Name] != null)
        {
          externalDocumentJavaScriptBlocks[i].Name = externalDocumentJavaScriptBlocks[i].Name + "_" + suffix;

          while (this.JavaScriptBlocks[externalDocumentJavaScriptBlocks[i].Name] != null)
          {
            ++suffix;
            externalDocumentJavaScriptBlocks[i].Name = externalDocumentJavaScriptBlocks[i].Name + "_" + suffix;
          }
        }

        this.JavaScriptBlocks.Add(externalDocumentJavaScriptBlocks[i]);
      }

      //append file attachments
      PdfDocumentFileAttachmentCollection externalFileAttachments = externalDocument.ExtractFileAttachments();

      for (int i = 0; i < externalFileAttachments.Count; i++)
      {
        suffix = 0;

        // Attachments are renamed by the same rule as JavaScript blocks, keyed by the value of
        // their name string.
        if (this.FileAttachments[externalFileAttachments[i].NameString.Value] != null)
        {
          externalFileAttachments[i].NameString.Value = externalFileAttachments[i].NameString.Value + "_" + suffix;

          while (this.FileAttachments[externalFileAttachments[i].NameString.Value] != null)
          {
            ++suffix;
            externalFileAttachments[i].NameString.Value = externalFileAttachments[i].NameString.Value + "_" + suffix;
          }
        }

        this.FileAttachments.Add(externalFileAttachments[i]);
      }

      //now update the optional content properties if any
      if (this.optionalContentProperties != null && externalDocument.Parser.OptionalContentProperties != null)
      {
        PdfCosDictionary dictionary = externalDocument.Parser.OptionalContentProperties[PdfNames.D] as PdfCosDictionary;

        if (dictionary != null)
        {
          PdfCosArray order = dictionary[PdfNames.Order] as PdfCosArray;

          if (order != null)
          {
            // A throwaway root collects the top-level nodes so they can be moved one by one into
            // the real display tree; the root itself is not added.
            PdfOptionalContentDisplayTreeNode sender = new PdfOptionalContentDisplayTreeNode("dummy");
            this.LoadDisplayTreeNodes(sender, order);

            for (int i = 0; i < sender.Nodes.Count; i++)
            {
              this.optionalContentProperties.DisplayTree.Nodes.Add(sender.Nodes[i]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Turns an optional content /Order array into display tree nodes under parentNode. A reference
    /// adds one node for each of this document's groups whose original object number equals the
    /// reference's object number. A string adds a label node. A nested array becomes children of
    /// the node added just before it, or of parentNode if none was added yet. Example: [A, [B, C],
    /// "Layers", [D]] gives A with children B and C, and a "Layers" node with child D. Other
    /// element types are ignored.
    /// </summary>
    private void LoadDisplayTreeNodes(PdfOptionalContentDisplayTreeNode parentNode, PdfCosArray order)
    {
      PdfOptionalContentDisplayTreeNode node = parentNode;

      for (int i = 0; i < order.Length; i++)
      {
        PdfCosReference groupReference = order[i] as PdfCosReference;
        if (groupReference != null)
        {
          for (int j = 0; j < this.optionalContentProperties.OptionalContentGroups.Count; j++)
          {
            if ((this.optionalContentProperties.OptionalContentGroups[j].CosObject as PdfCosDictionaryContainer).OriginalObjectNumber == groupReference.ObjectNumber)
            {
              node = new PdfOptionalContentDisplayTreeNode(this.optionalContentProperties.OptionalContentGroups[j]);
              parentNode.Nodes.Add(node);
            }
          }
        }
        else
        {
          PdfCosString stringCos = order[i] as PdfCosString;
          if (stringCos != null)
          {
            node = new PdfOptionalContentDisplayTreeNode(stringCos.Value);
            parentNode.Nodes.Add(node);
          }
          else
          {
            PdfCosArray arrayCos = order[i] as PdfCosArray;
            if (arrayCos != null)
            {
              this.LoadDisplayTreeNodes(node, arrayCos);
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebases the destinations of link annotations on the pageCount pages starting at pageOffset,
    /// which are the pages just inserted. A link's own destination is handled first; when it has
    /// none, the destination of a GoTo action is handled the same way. A named destination is
    /// replaced by the matching entry of externalNamedDestinations, or left unchanged if there is
    /// none. A page-number destination becomes a direct destination on document.Pages[pageOffset +
    /// PageNumber] that copies the original array; if that index is at or past the page count, the
    /// destination becomes null. Example: pageOffset 2 and target page 1 give Pages[3].
    /// </summary>
    private void FixPageAnnotationDestinations(PdfFixedDocument document, int pageOffset, int pageCount, PdfNamedDestinationCollection externalNamedDestinations)
    {
      for (int j = 0; j < pageCount; j++)
      {
        PdfAnnotationCollection annotations = this.Pages[j + pageOffset].Annotations;
        for (int k = 0; k < annotations.Count; k++)
        {
          PdfLinkAnnotation link = annotations[k] as PdfLinkAnnotation;
          if (link != null)
          {
            if (link.Destination != null) //named or page destination
            {
              if (link.Destination.Type == PdfDestinationType.NamedDestination)
              {
                PdfNamedDestination namedDestination = externalNamedDestinations[(link.Destination as PdfNamedDestination).Name];
                if (namedDestination != null)
                {
                  link.Destination = namedDestination.Destination;
                }
              }
              else if (link.Destination.Type == PdfDestinationType.PageNumberDestination)
              {
                PdfPageNumberDestination pgNumDest = link.Destination as PdfPageNumberDestination;
                PdfCosArray array = new PdfCosArray();

                for (int i = 0; i < pgNumDest.DestinationArray.Length; i++)
                {
                  array.Add(pgNumDest.DestinationArray[i]);
                }

                PdfPageDirectDestination dir = null;
                if (pageOffset + pgNumDest.PageNumber < document.Pages.Count)
                {
                  dir = new PdfPageDirectDestination(array);
                  dir.Page = document.Pages[pageOffset + pgNumDest.PageNumber];
                }

                link.Destination = dir;
              }
            }
            else //action
            {
              PdfGoToAction va = link.Action as PdfGoToAction;
              if (va != null && va.Destination != null)
              {
                if (va.Destination.Type == PdfDestinationType.NamedDestination)
                {
                  PdfNamedDestination namedDestination = externalNamedDestinations[(va.Destination as PdfNamedDestination).Name];
                  if (namedDestination != null)
                  {
                    va.Destination = namedDestination.Destination;
                  }
                }
                else if (va.Destination.Type == PdfDestinationType.PageNumberDestination)
                {
                  PdfPageNumberDestination pgNumDest = va.Destination as PdfPageNumberDestination;
                  PdfCosArray array = new PdfCosArray();

                  for (int i = 0; i < pgNumDest.DestinationArray.Length; i++)
                  {
                    array.Add(pgNumDest.DestinationArray[i]);
                  }

                  PdfPageDirectDestination dir = null;
                  if (pageOffset + pgNumDest.PageNumber < document.Pages.Count)
                  {
                    dir = new PdfPageDirectDestination(array);
                    dir.Page = document.Pages[pageOffset + pgNumDest.PageNumber];
                  }

                  va.Destination = dir;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the same rebasing as FixPageAnnotationDestinations to outline items and,
    /// recursively, to their children. Unlike the annotation version, a page-number destination is
    /// converted without a range check, so pageOffset + PageNumber has to be a valid index into
    /// document.Pages.
    /// </summary>
    private void FixOutlineDestinations(PdfFixedDocument document, int pageOffset, PdfOutlineItemCollection items, PdfNamedDestinationCollection externalNamedDestinations)
    {
      for (int i = 0; i < items.Count; i++)
      {
        if (items[i].Destination != null) //named or page destination
        {
          if (items[i].Destination.Type == PdfDestinationType.NamedDestination)
          {
            PdfNamedDestination namedDestination = externalNamedDestinations[(items[i].Destination as PdfNamedDestination).Name];
            if (namedDestination != null)
            {
              items[i].Destination = namedDestination.Destination;
            }
          }
          else if (items[i].Destination.Type == PdfDestinationType.PageNumberDestination)
          {
            PdfPageNumberDestination pgNumDest = items[i].Destination as PdfPageNumberDestination;
            PdfCosArray array = new PdfCosArray();

            for (int j = 0; j < pgNumDest.DestinationArray.Length; j++)
            {
              array.Add(pgNumDest.DestinationArray[j]);
            }

            PdfPageDirectDestination dir = new PdfPageDirectDestination(array);
            dir.Page = document.Pages[pageOffset + pgNumDest.PageNumber];
            items[i].Destination = dir;
          }
        }
        else //action
        {
          PdfGoToAction va = items[i].Action as PdfGoToAction;
          if (va != null && va.Destination != null)
          {
            if (va.Destination.Type == PdfDestinationType.NamedDestination)
            {
              PdfNamedDestination namedDestination = externalNamedDestinations[(va.Destination as PdfNamedDestination).Name];
              if (namedDestination != null)
              {
                va.Destination = namedDestination.Destination;
              }
            }
            else if (va.Destination.Type == PdfDestinationType.PageNumberDestination)
            {
              PdfPageNumberDestination pgNumDest = va.Destination as PdfPageNumberDestination;
              PdfCosArray array = new PdfCosArray();

              for (int j = 0; j < pgNumDest.DestinationArray.Length; j++)
              {
                array.Add(pgNumDest.DestinationArray[j]);
              }

              PdfPageDirectDestination dir = new PdfPageDirectDestination(array);
              dir.Page = document.Pages[pageOffset + pgNumDest.PageNumber];
              va.Destination = dir;
            }
          }
        }

        // Children get the same offset and name table, so nested items that point into the
        // inserted file are rebased too.
        if (items[i].Items.Count > 0)
        {
          this.FixOutlineDestinations(document, pageOffset, items[i].Items, externalNamedDestinations);
        }
      }
    }
  }
}
