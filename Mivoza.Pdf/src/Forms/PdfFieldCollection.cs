/*
 * Holds the form fields of either the whole document or one page; the Page property chooses the
 * role, and null means the document list tied to a PdfForm. Public adds are accepted only on a
 * page list, where the field's widgets become page annotations. A field whose name already exists
 * on the page or in the document is merged into that field by moving its widgets, and a new name
 * is subscribed to the document list through SubscribeField. Removing from a page drops only that
 * page's widgets and drops the field from the document once none remain, while removing from the
 * document takes every widget off its page and detaches the field from the form. The WithoutSync
 * methods change the list alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using String = System.String;
using System.Linq;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Forms
{
    /// <summary>Represents a collection of PdfField objects.</summary>
    public class PdfFieldCollection : Collection<PdfField>
    {
        #region private Fields

        private PdfForm form;
        private bool flag;
        private PdfPage page;

        #endregion

        /// <summary>
        /// The AcroForm gets an empty Fields array if it has none, so the form dictionary has one
        /// once a document list exists.
        /// </summary>
        internal PdfFieldCollection(PdfForm form)
        {
            this.form = form;

            if (form != null)
            {
                PdfCosArray fArray = form.AcroForm[PdfNames.Fields] as PdfCosArray;
                if (fArray == null)
                {
                    fArray = new PdfCosArray();
                    form.AcroForm[PdfNames.Fields] = fArray;
                }
            }
        }

        #region internal Members

        internal bool Flag
        {
            get { return this.flag; }
            set { this.flag = value; }
        }

        /// <summary>
        /// Setting Page turns the list into a page list, which changes what InsertItem, RemoveItem
        /// and ClearItems do.
        /// </summary>
        internal PdfPage Page
        {
            get { return this.page; }
            set { this.page = value; }
        }

        /// <summary>Subscribe field.</summary>
        /// <param name="field">PdfField instance to subscribe.</param>
        internal void SubscribeField(PdfField field)
        {
            // Only the document list accepts subscriptions; a page list throws.
            if (this.page != null) { throw new InvalidOperationException("This method can be called only for document Fields."); }

            field.Form = this.form;

            this.form.AttachField(field, field.Name);

            // A name is listed only once: for an existing name AttachField still runs but the list
            // is unchanged. base.InsertItem is used because the override rejects adds to the
            // document list.
            if (this[field.Name] == null)
            {
                base.InsertItem(this.Count, field);
            }
        }

        #region PdfCollection<T> Members

        protected override void InsertItem(int index, PdfField newItem)
        {
            // Fields can be added by public means only to a page collection; the document
            // collection is filled through SubscribeField.
            if (this.page == null)
            {
                throw new ArgumentException("A form field can be added only to the Fields collection of a PdfPage.");
            }

            // Every widget is added to the page's annotations before any merge below, so a merged
            // widget still ends up on this page.
            for (int i = 0; i < newItem.Widgets.Count; i++)
            {
                if (newItem.Widgets[i].Rotation == 0)
                {
                    // set page rotation if field widget rotation not set.
                    newItem.Widgets[i].Rotation = this.page.Rotation;
                }
                this.page.Annotations.Add(newItem.Widgets[i]);
            }

            bool isFieldAdded = false;
            // For a name already on this page, both fields' widget dictionaries are split and the
            // new widgets move to the existing field, which means the new field is not listed. For
            // example, adding a second "Name" field with one widget leaves the count unchanged and
            // gives the existing field two widgets.
            if (this[newItem.Name] != null)
            {
                newItem.SplitWidgetDictionary();
                this[newItem.Name].SplitWidgetDictionary();

                for (int i = 0; i < newItem.Widgets.Count; i++)
                {
                    newItem.Widgets[i].Field = null;
                    this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
                }
                isFieldAdded = true;
            }

            if ((this.page.Document != null) && !isFieldAdded)
            {
                // Otherwise the document list is checked; a same-named document field takes the
                // widgets and replaces newItem, so that existing field is what gets listed on this
                // page.
                PdfField field2 = this.page.Document.Form.Fields[newItem.Name];

                if (field2 != null)
                {
                    newItem.SplitWidgetDictionary();
                    field2.SplitWidgetDictionary();

                    for (int i = 0; i < newItem.Widgets.Count; i++)
                    {
                        newItem.Widgets[i].Field = null;
                        field2.Widgets.Add(newItem.Widgets[i]);
                    }

                    newItem = field2;
                }
                else
                {
                    // A new name is added to the document list as well as to this page.
                    this.page.Document.Form.Fields.SubscribeField(newItem);
                }
            }
            if (!isFieldAdded)
            {
                // The IndexOf check keeps a merged document field that is already on this page
                // from being listed twice.
                if (this.IndexOf(newItem) == -1)
                {
                    base.InsertItem(index, newItem);
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfField item = this[index];

            if (this.page != null)
            {
                // Iterating backwards keeps indexes valid while widgets are removed; only widgets
                // on this page go, so a field with widgets on two pages keeps the others.
                for (int i = item.Widgets.Count - 1; i >= 0; i--)
                {
                    if (item.Widgets[i].Page == this.page)
                    {
                        item.Widgets.Remove(item.Widgets[i]);
                    }
                }

                // A field with no widgets left is removed from the document list, whose RemoveItem
                // then detaches it from the form.
                if ((item.Widgets.Count == 0) && (this.page.Document != null))
                {
                    this.page.Document.Form.Fields.Remove(item);
                }
            }
            else
            {
                // The widgets stay in the field's list and are only taken off their pages'
                // annotations.
                for (int i = item.Widgets.Count - 1; i >= 0; i--)
                {
                    item.Widgets[i].Page.Annotations.Remove(item.Widgets[i]);
                }

                this.form.DetachField(item);
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            int cnt = this.Count;
            if (this.page != null)
            {
                // RemoveAt calls the overridden RemoveItem, so each field, last to first, gets the
                // same page and document syncing as a single removal.
                for (int i = cnt - 1; i >= 0; i--)
                {
                    base.RemoveAt(i);
                }
            }
            else
            {
                // Clearing every page list removes fields through the page path; the base
                // ClearItems call below empties whatever is still listed here.
                for (int i = 0; i < this.form.Document.Pages.Count; i++)
                {
                    if (this.form.Document.Pages[i].Fields != null)
                    {
                        this.form.Document.Pages[i].Fields.Clear();
                    }
                }
            }

            base.ClearItems();
        }
        #endregion

        /// <summary>
        /// RemoveWithoutSync, AddWithoutSync and InsertWithoutSync change the list directly, without the page and
        /// form syncing done by InsertItem and RemoveItem.
        /// </summary>
        internal void RemoveWithoutSync(PdfField field)
        {
            int index = this.IndexOf(field);
            if (index != -1)
            {
                base.RemoveItem(index);
            }
        }

        internal void AddWithoutSync(PdfField field)
        {
            int index = this.IndexOf(field);
            if (index == -1)
            {
                base.InsertItem(this.Count, field);
            }
        }

        internal void InsertWithoutSync(int position, PdfField field)
        {
            int index = this.IndexOf(field);
            if (index == -1)
            {
                base.InsertItem(position, field);
            }
        }

        /// <summary>
        /// Matches widgets by reference to their annotation dictionary across all fields and
        /// returns null when none matches.
        /// </summary>
        internal PdfFieldWidget FindWidget(PdfCosDictionary widgetDictionary)
        {
            for (int i = 0; i < this.Count; i++)
            {
                PdfFieldWidgetCollection widgets = this[i].Widgets;
                for (int j = 0; j < widgets.Count; j++)
                {
                    if (widgets[j].AnnotationDictionary == widgetDictionary)
                    {
                        return widgets[j];
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>Gets a field with specified name. If field with specified name does not exists returns <see langword="null"/>.</summary>
        /// <param name="name">Name of the field to retrieve.</param>
        public PdfField this[string name]
        {
            get
            {
                // Linear search with ordinal string equality; the first field with the name wins,
                // and null is returned when none matches.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }

                return null;
            }
        }

        /// <summary>Removes field with specified name from the collection.</summary>
        /// <param name="name">Field name.</param>
        public void Remove(string name)
        {
            PdfField f = this[name];
            if (f != null)
            {
                // Goes through Collection.Remove and so through the overridden RemoveItem with its
                // syncing.
                this.Remove(f);
            }
        }
    }
}
