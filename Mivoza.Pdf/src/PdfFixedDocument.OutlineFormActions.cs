/*
 * Holds the document-level collections for outline, form, named destinations, JavaScript blocks,
 * file attachments and page labels, and loads the outline tree, the form and the catalog actions.
 * The outline loader walks the /First and /Next chains of the catalog's /Outlines, turns each
 * dictionary into an item, and links page destinations to pages in this.Pages by object identity.
 * When no outline exists, a marked placeholder is put in the catalog so that RemoveEmptyOutlines
 * can drop it at save if it is still empty.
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
    #region Outlines
    private PdfOutlineItemCollection outline;

    public PdfOutlineItemCollection Outline
    {
      get { return outline; }
    }

    #endregion Outlines

    #region Form
    private PdfForm form;

    public PdfForm Form
    {
      get { return form; }
    }
    #endregion Form

    #region NamedDestinations

    private PdfNamedDestinationCollection namedDestinations;

    public PdfNamedDestinationCollection NamedDestinations
    {
      get { return namedDestinations; }
    }

    #endregion NamedDestinations

    #region JavaScriptBlocks

    private PdfJavaScriptBlockCollection javaScriptBlocks;

    public PdfJavaScriptBlockCollection JavaScriptBlocks
    {
      get { return javaScriptBlocks; }
    }

    #endregion JavaScriptBlocks

    #region FileAttachments

    private PdfDocumentFileAttachmentCollection fileAttachments;

    public PdfDocumentFileAttachmentCollection FileAttachments
    {
      get { return fileAttachments; }
    }

    #endregion FileAttachments

    #region PageLabelingRanges

    private PdfPageLabelingRangeCollection pageLabelingRanges;

    public PdfPageLabelingRangeCollection PageLabelingRanges
    {
      get { return pageLabelingRanges; }
    }

    #endregion PageLabelingRanges

    private void LoadOutline()
    {
      this.outline = new PdfOutlineItemCollection(null);
      this.outline.Document = this;
      PdfCosDictionary outlines = this.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
      if (outlines != null)
      {
        PdfCosDictionary first = outlines[PdfNames.First] as PdfCosDictionary;
        LoadOutlineItems(first, this.outline);
        outlines.IsModified = false;
      }
      else
      {
        // The placeholder starts with Count 0 and a private marker key. On save,
        // RemoveEmptyOutlines removes the whole entry if the outline is still empty, and strips
        // the marker in either case.
        outlines = new PdfCosDictionaryContainer();
        outlines[PdfNames.Type] = PdfNames.Outlines;
        outlines[PdfNames.Count] = new PdfCosNumber(0.0);
        outlines["/Source:MIVOZA.Pdf"] = new PdfCosBoolean(true);
        outlines.IsModified = false;
        this.PdfFile.Catalog[PdfNames.Outlines] = outlines;
      }
    }

    /// <summary>
    /// Loads one sibling chain into items, recursing into each item's /First for its children;
    /// /Next is read before the item is built. For a direct destination, either the item's own or
    /// that of a GoTo action, the first array element is compared by reference with each page's
    /// ContentStreamContainer, and the first match becomes Page; no match leaves Page unset.
    /// IsLoading is set for the whole walk, and modified flags are cleared afterwards so that
    /// loading leaves the dictionaries unmodified.
    /// </summary>
    private void LoadOutlineItems(PdfCosDictionary itemDictionary, PdfOutlineItemCollection items)
    {
      items.IsLoading = true;
      while (itemDictionary != null)
      {
        PdfCosDictionary next = (itemDictionary[PdfNames.Next] as PdfCosDictionary);
        PdfOutlineItem item = new PdfOutlineItem(itemDictionary);
        items.Add(item);
        if (items.ParentItem != null)
        {
          items.ParentItem.OutlineDictionary.IsModified = false;
        }
        PdfPageDirectDestination destination = (item.Destination as PdfPageDirectDestination);
        if (destination != null)
        {
          PdfCosDictionary pageDictionary = destination.DestinationArray[0] as PdfCosDictionary;
          if (pageDictionary != null)
          {
            for (int i = 0; i < Pages.Count; i++)
            {
              if (pageDictionary == Pages[i].ContentStreamContainer)
              {
                destination.Page = Pages[i];
                break;
              }
            }
          }
        }
        else
        {
          PdfGoToAction goToAction = item.Action as PdfGoToAction;
          if (goToAction != null)
          {
            destination = goToAction.Destination as PdfPageDirectDestination;
            if (destination != null)
            {
              PdfCosDictionary pageDictionary = destination.DestinationArray[0] as PdfCosDictionary;
              if (pageDictionary != null)
              {
                for (int j = 0; j < Pages.Count; j++)
                {
                  if (pageDictionary == Pages[j].ContentStreamContainer)
                  {
                    destination.Page = Pages[j];
                    break;
                  }
                }
              }
            }
          }
        }
        LoadOutlineItems(itemDictionary[PdfNames.First] as PdfCosDictionary, item.Items);
        itemDictionary = next;
        item.OutlineDictionary.IsModified = false;
      }
      items.IsLoading = false;
    }

    private void LoadForm(PdfCosDictionary catalog)
    {
      this.form = new PdfForm(this, catalog);
	      this.form.LoadFields();
    }

    /// <summary>
    /// Maps catalog actions to properties. /OpenAction is read only when it is a dictionary, so an
    /// open destination given as an array is not loaded. From /AA, the entries WC, WS, DS, WP and
    /// DP become the before-close, before-save, after-save, before-print and after-print actions.
    /// Each is cast to a JavaScript action, so an action of any other type yields null.
    /// </summary>
    private void LoadActions()
    {
      // Open Action
      PdfCosDictionary actionCosDictionary = this.PdfFile.Catalog[PdfNames.OpenAction] as PdfCosDictionary;
      if (actionCosDictionary != null)
      {
        this.openAction = PdfAction.CreateAction(actionCosDictionary);
      }

      // Additional Actions
      PdfCosDictionary aa = this.PdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;
      if (aa != null)
      {
        PdfCosDictionary actionDictionary = aa[PdfNames.WC] as PdfCosDictionary;

        if (actionDictionary != null)
        {
          this.beforeCloseAction = PdfAction.CreateAction(actionDictionary) as PdfJavaScriptAction;
        }

        actionDictionary = aa[PdfNames.WS] as PdfCosDictionary;

        if (actionDictionary != null)
        {
          this.beforeSaveAction = PdfAction.CreateAction(actionDictionary) as PdfJavaScriptAction;
        }

        actionDictionary = aa[PdfNames.DS] as PdfCosDictionary;

        if (actionDictionary != null)
        {
          this.afterSaveAction = PdfAction.CreateAction(actionDictionary) as PdfJavaScriptAction;
        }

        actionDictionary = aa[PdfNames.WP] as PdfCosDictionary;

        if (actionDictionary != null)
        {
          this.beforePrintAction = PdfAction.CreateAction(actionDictionary) as PdfJavaScriptAction;
        }

        actionDictionary = aa[PdfNames.DP] as PdfCosDictionary;

        if (actionDictionary != null)
        {
          this.afterPrintAction = PdfAction.CreateAction(actionDictionary) as PdfJavaScriptAction;
        }
      }
    }
  }
}
