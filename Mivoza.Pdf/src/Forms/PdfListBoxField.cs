/*
 * Builds a list box choice field in one of two ways: from scratch, writing a fresh
 * field-and-widget dictionary with an empty Opt array, or around an existing dictionary that is
 * passed in. MultiSelect reads and writes a single bit of FieldFlags. ApplyFieldSettings first
 * applies an FdfFieldSettings selection, given either as one value or as a list of values matched
 * against items by value. It then updates the Sort and CommitOnSelectionChange flags from the
 * settings' flag words.
 */
namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents interactive list box field.
    /// </summary>
    public class PdfListBoxField : PdfListField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListBoxField"/> class.
        /// </summary>
        /// <param name="name">The name of the <see cref="PdfListBoxField"/>.</param>
        public PdfListBoxField(string name) : base(name)
        {
            // Must run before the dictionary entries below are written; those entries go into
            // CosFieldDictionary, which this call may set up for the name.
            InspectName(name);
            this.Type = PdfFieldType.ListBox;
            // FT Ch marks a choice field. Type Annot and Subtype Widget go into the same
            // dictionary, so one object serves as both the field and its single widget annotation.
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.FT] = Mivoza.Pdf.Core.PdfNames.Ch;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Type] = Mivoza.Pdf.Core.PdfNames.Annot;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Subtype] = Mivoza.Pdf.Core.PdfNames.Widget;
            // The initial rectangle is 1 by 1 at the origin.
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Rect] = new Mivoza.Pdf.Core.Cos.PdfCosArray(new double[4] { 0, 0, 1, 1 });
            // Annotation flag 4 is the print flag.
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.F] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(4);
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.T] = new Mivoza.Pdf.Core.Cos.PdfCosString(name);
            // Starts with an empty option array. PdfListItemCollection inserts, replaces and
            // removes entries in this array in place, so it has to exist as an array.
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Opt] = new Mivoza.Pdf.Core.Cos.PdfCosArray();
            Mivoza.Pdf.Core.Cos.PdfCosDictionary bs = new Mivoza.Pdf.Core.Cos.PdfCosDictionary();
            // The border style dictionary gets style S and width 1.
            bs[Mivoza.Pdf.Core.PdfNames.S] = Mivoza.Pdf.Core.PdfNames.S;
            bs[Mivoza.Pdf.Core.PdfNames.W] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(1);
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.BS] = bs;
            // CurrentParent is derived from the finished dictionary, so every key must already be
            // in place by this line.
            this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
            // InitField has to run before Widgets[0] is read below. The public constructor then
            // gives the first widget Helvetica 10 in black.
            this.InitField();
            this.Widgets[0].Font = new Mivoza.Pdf.Graphics.PdfStandardFont(Mivoza.Pdf.Graphics.PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new Mivoza.Pdf.Graphics.PdfRgbColor(0, 0, 0);
        }

        internal PdfListBoxField(string fieldName, Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary, bool assignName) : base(fieldName)
        {
            this.Type = PdfFieldType.ListBox;
            // A dictionary from a document may have no Opt entry, or one that is not an array. In
            // both cases a new empty array is stored. Without it, the item collection's casts of
            // Opt would give null, and its Insert, RemoveAt and Clear calls would throw.
            Mivoza.Pdf.Core.Cos.PdfCosArray options = dictionary[Mivoza.Pdf.Core.PdfNames.Opt] as Mivoza.Pdf.Core.Cos.PdfCosArray;
            if (options == null)
            {
                options = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                dictionary[Mivoza.Pdf.Core.PdfNames.Opt] = options;
            }
            this.CosFieldDictionary = dictionary;
            // CurrentParent is derived only when assignName is true. Otherwise it is left
            // unchanged.
            if (assignName)
            {
                name = fieldName;
                this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
            }
            this.InitField();
            this.PopulateField();
        }

        /// <summary>
        /// Gets or sets the value indicating whether the list box field allows multiple selection.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                int ff = this.FieldFlags;
                // Bit 0x200000 of the field flags is the multiple-selection flag. Example:
                // FieldFlags 0x200004 gives true.
                return ((ff & 0x200000) == 0x200000);
            }
            set
            {
                int ff = this.FieldFlags;
                if (value)
                {
                    ff |= 0x200000;
                }
                else
                {
                    // Clearing uses the complement mask, so every other flag bit is kept.
                    ff &= ~0x200000;
                }
                this.FieldFlags = ff;
            }
        }

        internal override void ApplyFieldSettings(Mivoza.Pdf.Pcl.FdfFieldSettings settings)
        {
            bool readOnly = this.ReadOnly;
            // ReadOnly is set to false while the selection is assigned, then restored to its saved
            // value.
            this.ReadOnly = false;
            if (settings.Values == null)
            {
                this.SelectedValue = settings.Value;
            }
            else
            {
                // Each requested value is looked up by Value, not by Name. Values with no matching
                // item are dropped, and a value listed twice adds its index twice. If nothing
                // matches, the current selection stays as it is. Example: items valued a, b, c
                // with Values {c, x, a} select indexes {2, 0}.
                System.Collections.Generic.List<int> idxes = new System.Collections.Generic.List<int>();
                int idx = -1;
                for (int i = 0; i < settings.Values.Length; i++)
                {
                    idx = this.items.IndexOfValue(settings.Values[i]);
                    if (idx != -1)
                    {
                        idxes.Add(idx);
                    }
                }
                if (idxes.Count > 0)
                {
                    this.SelectedIndexes = idxes.ToArray();
                }
            }
            this.ReadOnly = readOnly;
            base.ApplyFieldSettings(settings);
            // long.MaxValue marks a flag word as not supplied. A full FieldFlags word sets Sort
            // (0x80000) and CommitOnSelectionChange (0x4000000) outright and returns, so
            // SetFieldFlags and ClearFieldFlags are then ignored.
            if (settings.FieldFlags != long.MaxValue)
            {
                this.Sort = (settings.FieldFlags & 0x80000) == 0x80000;
                this.CommitOnSelectionChange = (settings.FieldFlags & 0x4000000) == 0x4000000;
                return;
            }
            else if (settings.SetFieldFlags != long.MaxValue)
            {
                // The set word can only turn the properties on, because it is OR-ed with their
                // current values. Example: Sort false and SetFieldFlags 0x80000 gives Sort true.
                this.Sort = this.Sort || (settings.SetFieldFlags & 0x80000) == 0x80000;
                this.CommitOnSelectionChange = this.CommitOnSelectionChange || (settings.SetFieldFlags & 0x4000000) == 0x4000000;
            }
            // The clear word is applied after the set word, so a bit present in both ends up
            // cleared.
            if (settings.ClearFieldFlags != long.MaxValue)
            {
                // The test is inverted here: a set bit clears the property, a clear bit leaves it.
                this.Sort = this.Sort && (settings.ClearFieldFlags & 0x80000) != 0x80000;
                this.CommitOnSelectionChange = this.CommitOnSelectionChange && (settings.ClearFieldFlags & 0x4000000) != 0x4000000;
            }
        }
    }
}
