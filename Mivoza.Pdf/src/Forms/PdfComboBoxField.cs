/*
 * Builds a choice field flagged as a combo box, in one of two ways. New fields get one merged
 * field and widget dictionary with a default look; fields loaded from a file wrap the existing
 * dictionary, and PopulateField then loads its options and selection. The Editable and
 * EnableSpellCheck properties read and write single bits of FieldFlags, and the Editable setter
 * also refreshes the cached edit flag that SelectedValue consults. ApplyFieldSettings applies an
 * FDF entry in a fixed order: first the value with ReadOnly lifted, then the base settings, then
 * the combo box and list flags.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>Represents a combobox form field.</summary>
    public class PdfComboBoxField : PdfListField
    {
        /// <summary>Creates a new instance of the PdfComboBoxField class.</summary>
        /// <param name="name">Name of the combobox field.</param>
        public PdfComboBoxField(string name)
            : base(name)
        {
            this.InspectName(name);
            this.Type = PdfFieldType.ComboBox;

            InspectName(name);
            Type = PdfFieldType.ComboBox;
            // FT Ch marks a choice field; the Ff value 131072 is bit 18, the Combo flag, which
            // makes it a combo box rather than a list box.
            base.CosFieldDictionary[PdfNames.FT] = PdfNames.Ch;

            base.CosFieldDictionary[PdfNames.Ff] = new PdfCosNumber(131072);

            // The widget entries go into the same dictionary, so the field and its one widget
            // share an object; the rectangle is 1 by 1 at the origin and F 4 sets the Print flag.
            CosFieldDictionary[PdfNames.Type] = PdfNames.Annot;
            CosFieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            CosFieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            CosFieldDictionary[PdfNames.F] = new PdfCosNumber(4);

            CosFieldDictionary[PdfNames.T] = new PdfCosString(name);

            // option.
            base.CosFieldDictionary[PdfNames.Opt] = new PdfCosArray();

            PdfCosDictionary bsDictionary = new PdfCosDictionary();
            bsDictionary[PdfNames.S] = PdfNames.S;
            bsDictionary[PdfNames.W] = new PdfCosNumber(1);
            CosFieldDictionary[PdfNames.BS] = bsDictionary;

            CurrentParent = FormFieldLoader.ExpandDottedName(CosFieldDictionary);

            this.InitField();

            // The default text, Helvetica at 10 points in black, is set on the first widget only
            // after InitField has run.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfComboBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool setName)
            :
            base(fieldName)
        {
            this.Type = PdfFieldType.ComboBox;

            // A loaded dictionary without an Opt array gets an empty one, so the dictionary always
            // carries an option array even with no items.
            PdfCosArray optArray = fieldDictionary[PdfNames.Opt] as PdfCosArray;
            if (optArray == null)
            {
                optArray = new PdfCosArray();
                fieldDictionary[PdfNames.Opt] = optArray;
            }

            // The loaded dictionary is assigned before InitField and PopulateField run, so
            // PopulateField reads the file's V, I, Opt and Ff entries.
            this.CosFieldDictionary = fieldDictionary;

            // Only when setName is true are the name and CurrentParent assigned here; otherwise
            // neither is set by this constructor.
            if (setName)
            {
                this.name = fieldName;
                CurrentParent = FormFieldLoader.ExpandDottedName(CosFieldDictionary);
            }

            this.InitField();
            this.PopulateField();
        }

        #region public Members

        /// <summary>Gets or sets a value indicating whether combobox has editable text box.</summary>
        public bool Editable
        {
            get
            {
                int a = FieldFlags;
                // Bit 19 (262144) is the Edit flag, which lets the user type text that is not in
                // the list.
                return (a & 262144) == 262144;
            }
            set
            {
                int a = FieldFlags;

                if (value)
                {
                    a |= 262144;
                }
                else
                {
                    a &= ~262144;
                }

                FieldFlags = a;
                // Keeps the cached edit flag in step, so SelectedValue applies the new setting at
                // once.
                this.edit = Editable;
            }
        }

        /// <summary>Gets or sets a value indicating whether text selected in an editable combobox field will be immune to automated spell checking.</summary>
        public bool EnableSpellCheck
        {
            get
            {
                int a = FieldFlags;
                // Bit 23 (4194304) is DoNotSpellCheck, so the property is its inverse: a clear bit
                // means spell checking is on.
                return !((a & 4194304) == 4194304);
            }
            set
            {
                int a = FieldFlags;

                if (value)
                {
                    a &= ~4194304;
                }
                else
                {
                    a |= 4194304;
                }

                FieldFlags = a;
            }
        }
        #endregion

        internal override void ApplyFieldSettings(FdfFieldSettings settings)
        {
            // SelectedValue ignores writes while ReadOnly is true, so the flag is lifted just for
            // the value. The value is applied before the flags below, so whether unmatched text is
            // kept follows the Editable setting from before this call.
            bool readOnly = this.ReadOnly;
            this.ReadOnly = false;
            this.SelectedValue = settings.Value;
            this.ReadOnly = readOnly;

            base.ApplyFieldSettings(settings);

            // long.MaxValue marks a mask that was not given. A full FieldFlags mask replaces all
            // four flags and returns, so SetFieldFlags and ClearFieldFlags are ignored; for
            // example, 262144 gives Editable true, Sort false, EnableSpellCheck true and
            // CommitOnSelectionChange false.
            if (settings.FieldFlags != long.MaxValue)
            {
                this.Editable = ((settings.FieldFlags & 262144L) == 262144L);
                this.Sort = ((settings.FieldFlags & 524288L) == 524288L);
                this.EnableSpellCheck = !((settings.FieldFlags & 4194304L) == 4194304L);
                this.CommitOnSelectionChange = ((settings.FieldFlags & 67108864L) == 67108864L);
                return;
            }
            else if (settings.SetFieldFlags != long.MaxValue)
            {
                // SetFieldFlags only turns flags on; because bit 23 means no spell check, a set
                // 4194304 bit turns EnableSpellCheck off.
                this.Editable = this.Editable || ((settings.SetFieldFlags & 262144L) == 262144L);
                this.Sort = this.Sort || ((settings.SetFieldFlags & 524288L) == 524288L);
                this.EnableSpellCheck = this.EnableSpellCheck && !((settings.SetFieldFlags & 4194304L) == 4194304L);
                this.CommitOnSelectionChange = this.CommitOnSelectionChange || ((settings.SetFieldFlags & 67108864L) == 67108864L);
            }
            // ClearFieldFlags runs after SetFieldFlags, so a bit present in both masks ends up
            // cleared, and it also runs when no SetFieldFlags mask was given.
            if (settings.ClearFieldFlags != long.MaxValue)
            {
                // Here a ClearFieldFlags bit turns its flag off; a bit it does not hold leaves it.
                this.Editable = this.Editable && !((settings.ClearFieldFlags & 262144L) == 262144L);
                this.Sort = this.Sort && !((settings.ClearFieldFlags & 524288L) == 524288L);
                this.EnableSpellCheck = this.EnableSpellCheck || ((settings.ClearFieldFlags & 4194304L) == 4194304L);
                this.CommitOnSelectionChange = this.CommitOnSelectionChange && !((settings.ClearFieldFlags & 67108864L) == 67108864L);
            }
        }
    }
}
