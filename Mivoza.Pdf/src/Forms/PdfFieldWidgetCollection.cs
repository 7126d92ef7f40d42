/*
 * Keeps a field's widget list in step with the PDF objects behind it. Inserting checks that the
 * widget has no owner and that its widget class fits the field type. It then links the widget's
 * annotation dictionary into the field's /Kids with a /Parent back-reference and marks the field
 * as its owner. Removing reverses those links and also drops the widget from its page's
 * annotations. Clearing and replacing go through the same insert and remove steps, so they get the
 * same checks and unlinking.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
	public class PdfFieldWidgetCollection : Collection<PdfFieldWidget>
	{
		// Fields
		private PdfField field;

		// Methods
		internal PdfFieldWidgetCollection(PdfField field)
		{
			this.field = field;
		}

		protected override void ClearItems()
		{
			// Each item goes through RemoveItem so its PDF links are undone, which base.ClearItems
			// alone would skip. Walking from the end keeps the remaining indexes valid, and
			// base.ClearItems then runs on an already empty list.
			for (int i = base.Count - 1; i >= 0; i--)
			{
				RemoveItem(i);
			}
			base.ClearItems();
		}

		protected override void InsertItem(int index, PdfFieldWidget newItem)
		{
			// Any non-null Field means the widget is owned, here or elsewhere, so a widget can
			// belong to at most one field at a time.
			if (newItem.Field != null)
			{
				if (newItem.Field == field)
				{
					throw new ArgumentException("The field widget cannot be added twice to the same field");
				}
				throw new ArgumentException("The field widget already belongs to another field. First remove the widget from the first field and then add it to this field.");
			}
			if ((field.Type != PdfFieldType.Signature) && (newItem is PdfSignatureWidget))
			{
				throw new ArgumentException("A PdfSignatureWidget can be added only to a PdfSignatureField.");
			}
			if ((field.Type != PdfFieldType.TextBox) && (newItem is PdfTextBoxWidget))
			{
				throw new ArgumentException("A PdfTextBoxWidget can be added only to a PdfTextBoxField.");
			}
			if ((field.Type != PdfFieldType.PushButton) && (newItem is PdfPushButtonWidget))
			{
				throw new ArgumentException("A PdfPushButtonWidget can be added only to a PdfPushButtonField.");
			}
			if ((field.Type != PdfFieldType.ComboBox) && (newItem is PdfComboBoxWidget))
			{
				throw new ArgumentException("A PdfDropDownListWidget can be added only to a PdfDropDownListField.");
			}
			if ((field.Type != PdfFieldType.CheckBox) && (newItem is PdfCheckBoxWidget))
			{
				throw new ArgumentException("A PdfCheckBoxWidget can be added only to a PdfCheckBoxField.");
			}
			if (newItem is PdfRadioButtonWidget)
			{
				if (field.Type != PdfFieldType.RadioButton)
				{
					throw new ArgumentException("A PdfRadioButtonItem can be added only to a PdfRadioButtonListField.");
				}
				// Radio widgets are linked straight into an existing /Kids array. The general
				// branch below then finds the dictionary already present and does not add it
				// twice.
				PdfCosArray kids = field.CosFieldDictionary[PdfNames.Kids] as PdfCosArray;
				if ((kids != null) && (kids.IndexOf(newItem.AnnotationDictionary) == -1))
				{
					kids.Add(newItem.AnnotationDictionary);
					newItem.AnnotationDictionary[PdfNames.Parent] = field.CosFieldDictionary;
				}
			}
			// A widget already in the list is neither linked nor inserted again.
			if (base.IndexOf(newItem) == -1)
			{
				// When the widget dictionary is the field dictionary itself, no kid link is
				// needed. Otherwise the field is split first, and the next lines expect /Kids to
				// exist afterwards.
				if (newItem.AnnotationDictionary != field.CosFieldDictionary)
				{
					field.SplitWidgetDictionary();
					PdfCosArray fieldKids = field.CosFieldDictionary[PdfNames.Kids] as PdfCosArray;
					if (fieldKids.IndexOf(newItem.AnnotationDictionary) == -1)
					{
						fieldKids.Add(newItem.AnnotationDictionary);
						newItem.AnnotationDictionary[PdfNames.Parent] = field.CosFieldDictionary;
					}
				}
				base.InsertItem(index, newItem);
				// Ownership is set only after the base insert succeeds, so later inserts elsewhere
				// are rejected by the check above.
				newItem.Field = field;
				// The getter runs only for its own effect; the returned value is discarded.
				_ = newItem.NormalAppearance;
			}
		}

		protected override void RemoveItem(int index)
		{
			PdfFieldWidget widget = base.Items[index];
			// The split is done through the widget's current owner before ownership is cleared,
			// which lets the widget be inserted into another collection later.
			widget.Field.SplitWidgetDictionary();
			widget.Field = null;
			PdfCosArray kids = field.CosFieldDictionary[PdfNames.Kids] as PdfCosArray;
			kids.Remove(widget.AnnotationDictionary);
			widget.AnnotationDictionary[PdfNames.Parent] = null;
			// A widget on a page is also removed from that page's annotations, so it does not stay
			// visible there.
			if (widget.Page != null)
			{
				widget.Page.Annotations.Remove(widget);
			}
			base.RemoveItem(index);
		}

		/// <summary>
		/// Replacing inserts the new widget as InsertItem does, so its checks run before the old
		/// widget is removed as RemoveItem does.
		/// </summary>
		protected override void SetItem(int index, PdfFieldWidget newItem)
		{
			// Inserting at index + 1 puts the new widget right after the old one, so removing
			// index leaves it in the old slot. For example, [A,B] with index 0 set to C becomes
			// [A,C,B], then [C,B].
			InsertItem(index + 1, newItem);
			RemoveItem(index);
		}
	}
}
