/*
 * Keeps a font's glyph list and its CharProcs dictionary in step: each add, replace, remove or
 * clear on the list makes the matching change to the dictionary.
 */
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Graphics
{
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        private PdfType3Font myParentFont;
        private PdfCosDictionary myCharProcs;

        internal PdfType3GlyphCollection(PdfType3Font parentFont)
        {
            myParentFont = parentFont;
            // Reads the CharProcs dictionary the font constructor already stored.
            myCharProcs = myParentFont.FontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
        }

        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);
            // The code is written as two lowercase hex digits, so code 65 gives /41 and matches
            // the encoding name; a later glyph with the same code overwrites that entry.
            string glyphKey = string.Format("/{0:x02}", newItem.Code);
            myCharProcs[glyphKey] = newItem.ContentStreamContainer;
        }

        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);
            string glyphKey = string.Format("/{0:x02}", newItem.Code);
            myCharProcs[glyphKey] = newItem.ContentStreamContainer;
        }

        protected override void RemoveItem(int index)
        {
            // Read before removal, because the index no longer points to this glyph afterwards.
            PdfType3Glyph toRemove = this[index];
            base.RemoveItem(index);
            string glyphKey = string.Format("/{0:x02}", toRemove.Code);
            myCharProcs.RemoveKey(glyphKey);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            myCharProcs.EntryDictionary.Clear();
        }
    }
}
