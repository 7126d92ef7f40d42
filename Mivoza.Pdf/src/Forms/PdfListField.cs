using System;
using System.Collections.Generic;
using System.Linq;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>Represents base list form field, inherited by all form field controls that may contain list of items.</summary>
    public abstract class PdfListField : PdfField
    {
        #region private Fields

        /// <summary>
        /// When true, the field's value is free text that matches no item, and SelectedValue returns
        /// the stored value instead of an item's Value.
        /// </summary>
        protected bool isUnlistedValue;

        /// <summary>
        /// Cached copy of the Edit flag (bit 19 of FieldFlags), set by PopulateField and the
        /// Editable setter; SelectedValue uses it to decide whether unmatched text is kept.
        /// </summary>
        protected bool edit;
        internal PdfListItemCollection items;
        /// <summary>
        /// -1 means no selection, and selectedIndexes is null whenever it is -1.
        /// </summary>
        protected int selectedIndex;
        protected int[] selectedIndexes;

        #endregion

        #region Constructor

        internal PdfListField(string name)
            : base(name)
        {
            this.edit = false;
            this.isUnlistedValue = false;

            this.items = new PdfListItemCollection(this);

            this.selectedIndex = -1;
            this.selectedIndexes = null;
        }

        #endregion

        #region public Members

        /// <summary>Gets collection of field items.</summary>
        public PdfListItemCollection Items
        {
            get { return this.items; }
        }

        /// <summary>Gets or sets a value indicating whether the list items should be sorted.</summary>
        public bool Sort
        {
            get
            {
                int a = FieldFlags;
                // Bit 20 (524288) is the Sort flag.
                return (a & 524288) == 524288;
            }
            set
            {
                int a = FieldFlags;

                if (value)
                {
                    a |= 524288;
                }
                else
                {
                    a &= ~524288;
                }

                FieldFlags = a;
            }
        }

        /// <summary>Gets or sets a value indicating whether a change in the ListBox or ComboBox field selection should immediately be committed.</summary>
        public bool CommitOnSelectionChange
        {
            get
            {
                int a = FieldFlags;
                // Bit 27 (67108864) is the CommitOnSelChange flag.
                return (a & 67108864) == 67108864;
            }
            set
            {
                int a = FieldFlags;

                if (value)
                {
                    a |= 67108864;
                }
                else
                {
                    a &= ~67108864;
                }

                FieldFlags = a;
            }
        }

        /// <summary>Gets the selected item index.</summary>
        private int InternalSelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                // Setting the current index again does nothing, so there is no value write and no
                // redraw. Otherwise the index array gets one element, the base SetFieldValue
                // stores the item's export Value or null without going through this class's
                // override, and every widget is redrawn.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;

                    this.selectedIndexes = (value == -1) ? null : new int[] { value };

                    base.SetFieldValue((this.selectedIndex != -1) ? this.SelectedItem.Value : null);

                    for (int i = 0; i < this.Widgets.Count; i++)
                    {
                        this.Widgets[i].BuildNormalAppearance();
                    }
                }
            }
        }

        /// <summary>Gets or sets the selected item index.</summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                // Valid values run from -1 to Items.Count - 1; with 3 items they are -1, 0, 1 and
                // 2.
                if ((value < -1) || (value >= items.Count))
                {
                    throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex can not be lower than -1 or greater than or equal to Items.Count");
                }

                this.isUnlistedValue = false;
                this.InternalSelectedIndex = value;

                PdfCosArray indexArray = null;
                if (this.selectedIndex >= 0)
                {
                    indexArray = new PdfCosArray(new double[] { this.selectedIndex });
                }

                CosFieldDictionary[PdfNames.I] = indexArray;
            }
        }

        /// <summary>Gets or sets selected item indexes.</summary>
        public int[] SelectedIndexes
        {
            get
            {
                return this.selectedIndexes;
            }
            set
            {
                this.isUnlistedValue = false;

                PdfCosArray indexArray = null;
                PdfCosArray valueArray = null;
                List<int> indexList = new List<int>();
                if (value != null)
                {
                    // The sequence of index shall be in ascending order. - PDF Reference p575
                    Array.Sort(value);

                    indexArray = new PdfCosArray();
                    valueArray = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        if ((value[i] >= 0) && (value[i] < this.items.Count))
                        {
                            indexArray.Add(new PdfCosNumber(value[i]));
                            valueArray.Add(new PdfCosString(this.items[value[i]].Value));
                            indexList.Add(value[i]);
                        }
                    }

                    // Arrays left empty become null, the same as no selection.
                    if (indexArray.Length == 0) { indexArray = null; }
                    if (valueArray.Length == 0) { valueArray = null; }

                    if (indexList.Count != 0)
                    {
                        this.selectedIndex = indexList[0];
                        this.selectedIndexes = indexList.ToArray();
                    }
                    else
                    {
                        this.selectedIndex = -1;
                        this.selectedIndexes = null;
                    }
                }
                else
                {
                    this.selectedIndex = -1;
                    this.selectedIndexes = null;
                }

                CosFieldDictionary[PdfNames.I] = indexArray;
                // V is written directly as an array of export values, even for a single index, and
                // ReadOnly is not checked here.
                CosFieldDictionary[PdfNames.V] = valueArray;

                // Every widget is redrawn on each set, whether or not the selection changed.
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    this.Widgets[i].BuildNormalAppearance();
                }
            }
        }

        /// <summary>Gets or sets the seleted item.</summary>
        public PdfListItem SelectedItem
        {
            get
            {
                if (this.selectedIndex == -1)
                {
                    return null;
                }

                return this.items[this.selectedIndex];
            }
            set
            {
                // Only a non-null item missing from Items is rejected; null passes on to
                // SelectedIndex.
                int index = this.items.IndexOf(value);
                if ((index == -1) && (value != null))
                {
                    throw new ArgumentOutOfRangeException("SelectedItem", "The item does not exist in the field.");
                }

                this.isUnlistedValue = false;
                this.SelectedIndex = index;
            }
        }

        internal string SelectedValue
        {
            get
            {
                // Free text is read back from the stored field value, with "" for null.
                if (this.isUnlistedValue)
                {
                    if (value == null)
                    {
                        return "";
                    }

                    return value.ToString();
                }

                if (this.selectedIndex == -1)
                {
                    return null;
                }

                // The export Value is returned, not the display Name.
                return this.items[this.selectedIndex].Value;
            }
            set
            {
                // Writes are ignored while ReadOnly is set, which is why the import paths lift the
                // flag first.
                if (!this.ReadOnly)
                {
                    if (value == null)
                    {
                        this.isUnlistedValue = false;
                        this.InternalSelectedIndex = -1;
                    }
                    else
                    {
                        bool isListContains = false;

                        for (int i = 0; i < this.items.Count; i++)
                        {
                            // Matching uses ordinal equality on export values and stops at the
                            // first match, which goes through SelectedIndex and so also writes I.
                            // For example, with Values "a" and "b" the text "b" selects index 1,
                            // while "c" on an editable field clears the index and keeps "c" as
                            // free text.
                            if (this.items[i].Value == value)
                            {
                                this.SelectedIndex = i;
                                isListContains = true;
                                break;
                            }
                        }

                        if (!isListContains)
                        {
                            // On a non-editable field, a value that matches no item only clears
                            // the selection and is not stored.
                            // The index change to -1 comes first; it clears selectedIndexes and, if
                            // the index was not already -1, sets the field value to null before
                            // the flag and field value are set.
                            this.InternalSelectedIndex = -1;
                            if (this.edit)
                            {
                                this.isUnlistedValue = true;
                                base.SetFieldValue(value);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Internal Members

        protected internal void PopulateField()
        {
            bool valueIsEmpty = true;
            string value = null;
            List<string> valueList = new List<string>();
            List<int> indexList = new List<int>();
            List<int> selectedIndexList = new List<int>();

            PdfCosString valueString = CosFieldDictionary[PdfNames.V] as PdfCosString;
            if (valueString != null)
            {
                value = valueString.Value;
            }

            PdfCosArray valueArray = CosFieldDictionary[PdfNames.V] as PdfCosArray;
            if (valueArray != null)
            {
                valueIsEmpty = false;
                for (int i = 0; i < valueArray.Length; i++)
                {
                    valueString = valueArray[i] as PdfCosString;
                    if (valueString != null)
                    {
                        valueList.Add(valueString.Value);
                    }
                }
            }

            PdfCosArray indexArray = CosFieldDictionary[PdfNames.I] as PdfCosArray;
            if (indexArray != null)
            {
                indexList.AddRange(indexArray.ToIntArray());
            }

            if (indexList.Count != valueList.Count)
            {
                indexList.Clear();
            }

            this.edit = (FieldFlags & 262144) == 262144;
            // IsLoading stays set while items are loaded and is cleared again at the end.
            this.items.IsLoading = true;

            PdfCosArray optArray = CosFieldDictionary[PdfNames.Opt] as PdfCosArray;
            if (optArray != null)
            {
                for (int i = 0; i < optArray.Length; i++)
                {
                    PdfListItem item = null;

                    // A pair is read as export value, then display text; if only one is a string
                    // it fills both, and if neither is, no item is made.
                    PdfCosArray array = optArray.GetElement(i) as PdfCosArray;
                    if (array != null)
                    {
                        string exportValue = null;
                        string displayName = null;

                        PdfCosString exportString = array.GetElement(0) as PdfCosString;
                        if (exportString != null)
                        {
                            exportValue = exportString.Value;
                        }

                        PdfCosString displayString = array.GetElement(1) as PdfCosString;
                        if (displayString != null)
                        {
                            displayName = displayString.Value;
                        }

                        if (exportValue == null) { exportValue = displayName; }
                        if (displayName == null) { displayName = exportValue; }

                        if ((exportValue != null) && (displayName != null))
                        {
                            item = new PdfListItem(displayName, exportValue);
                        }
                    }
                    else
                    {
                        // A plain string option becomes an item whose name and value are equal,
                        // and its Opt entry is rewritten as a two-string pair.
                        PdfCosString string2 = optArray.GetElement(i) as PdfCosString;
                        if (string2 != null)
                        {
                            item = new PdfListItem(string2.Value, string2.Value);

                            array = new PdfCosArray();
                            array.Add(new PdfCosString(string2.Value));
                            array.Add(new PdfCosString(string2.Value));

                            optArray[i] = array;
                        }
                    }

                    if (item != null)
                    {
                        this.items.Add(item);

                        // With a string V each matching item overwrites selectedIndex, so the last
                        // match wins, and selectedIndexes stays null on this path.
                        if (valueIsEmpty && (item.Value == value))
                        {
                            this.selectedIndex = this.items.Count - 1;
                        }
                        else if (indexList.Contains(this.items.Count - 1))
                        {
                            selectedIndexList.Add(this.items.Count - 1);
                        }
                        else if (valueList.Contains(item.Value))
                        {
                            selectedIndexList.Add(this.items.Count - 1);
                        }
                    }
                }
            }

            #region Multiselect

            // selectedIndexList was filled in item order, so it is ascending, and its first entry
            // becomes selectedIndex.
            if (selectedIndexList.Count > 0)
            {
                this.selectedIndex = selectedIndexList[0];
                this.selectedIndexes = selectedIndexList.ToArray();
            }

            #endregion

            // An editable field whose string V matches no item keeps that text as its unlisted
            // value.
            if (this.edit && (value != null) && (this.selectedIndex == -1))
            {
                this.isUnlistedValue = true;
            }


            this.items.IsLoading = false;
        }

        #endregion

        #region protected override Members

        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                // Clearing selectedIndexes here also covers an index that was already -1, where
                // InternalSelectedIndex changes nothing.
                this.InternalSelectedIndex = -1;
                this.selectedIndexes = null;
                return;
            }

            // An int selects by index, an int[] selects several indexes, and anything else is
            // matched as text through SelectedValue.
            if (value is int)
            {
                // An int goes straight to InternalSelectedIndex, without the range check of
                // SelectedIndex and without writing I.
                this.InternalSelectedIndex = (int)value;
                return;
            }

            if (value is int[])
            {
                this.SelectedIndexes = (int[])value;
                return;
            }

            this.SelectedValue = value.ToString();
        }

        #endregion

        internal override void ImportFieldValue(XfdfField data)
        {
            // The read-only flag is lifted for the import, because SelectedValue ignores writes to
            // read-only fields, and restored afterwards.
            bool readOnly = this.ReadOnly;
            this.ReadOnly = false;

            // With no Values array the single Value is matched as text; otherwise each value is
            // looked up by export value.
            if (data.Values == null)
            {
                this.SelectedValue = data.Value;
            }
            else
            {
                List<int> indexList = new List<int>();
                int index = -1;
                for (int i = 0; i < data.Values.Length; i++)
                {
                    // IndexOfValue returns -1 for values with no matching item, and those are
                    // skipped.
                    index = this.items.IndexOfValue(data.Values[i]);
                    if (index != -1)
                    {
                        indexList.Add(index);
                    }
                }

                // When no value matches, the selection is left as it was; for example, Values
                // {"b", "z"} over items "a" and "b" selects index 1 only.
                if (indexList.Count > 0)
                {
                    this.SelectedIndexes = indexList.ToArray();
                }
            }

            this.ReadOnly = readOnly;
        }

        internal override void UpdateFieldValue(string[] values)
        {
            bool readOnly = this.ReadOnly;
            this.ReadOnly = false;

            // Same mapping as the multi-value import: unmatched values are skipped, and if none
            // match the selection is left as it was.
            List<int> indexList = new List<int>();
            int index = -1;
            for (int i = 0; i < values.Length; i++)
            {
                index = this.items.IndexOfValue(values[i]);
                if (index != -1)
                {
                    indexList.Add(index);
                }
            }

            if (indexList.Count > 0)
            {
                this.SelectedIndexes = indexList.ToArray();
            }

            this.ReadOnly = readOnly;
        }
    }
}
