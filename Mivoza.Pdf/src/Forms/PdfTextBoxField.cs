/*
 * Models a text box form field whose settings live as bits of the field flags and as keys of the
 * field dictionary. Flag properties read FieldFlags, change one bit and write it back, and some of
 * them also clear flags that cannot be combined with them. Setting a value writes V and rebuilds
 * the appearance of every widget. The FDF and XFDF import methods assign Value and Text with
 * ReadOnly briefly off, then restore it and apply the imported flags.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a PDF text box form field.
    /// </summary>
	public class PdfTextBoxField : PdfField
    {
        #region Constructors
        /// <summary>
        /// Initializes new instance of the PdfTextBoxField class.
        /// </summary>
        /// <param name="name">Name of the PdfTextBoxField.</param>
        public PdfTextBoxField(string name) : base(name)
        {
            // The public constructor fills a new dictionary with text field defaults, a 1 by 1
            // placeholder Rect and a border style of width 1, and only then derives CurrentParent
            // and initialises the widget.
            this.InspectName(name);

            this.Type = PdfFieldType.TextBox;
            this.CosFieldDictionary[PdfNames.FT] = PdfNames.Tx;
            this.CosFieldDictionary[PdfNames.Type] = PdfNames.Annot;
            this.CosFieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            this.CosFieldDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            this.CosFieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            this.CosFieldDictionary[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            this.CosFieldDictionary[PdfNames.BS] = bs;

            // Scroll on and ReadOnly off are the defaults. They are set before CurrentParent is
            // derived so the derived dictionary carries those flags.
            this.Scroll = true;
            this.ReadOnly = false;
            this.CurrentParent = FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);

            this.InitField();

            // These run after InitField, which must already have created the first widget; only
            // that widget receives the Helvetica 10 font and black text color.
            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        /// <summary>
        /// Wraps an existing dictionary. Only when track is set is the name stored and
        /// CurrentParent derived, and that parent's Parent key then takes the dictionary's AcroForm
        /// entry.
        /// </summary>
        internal PdfTextBoxField(string name, PdfCosDictionary dictionary, bool track)
            : base(name)
        {
            this.Type = PdfFieldType.TextBox;
            this.CosFieldDictionary = dictionary;

            if (track)
            {
                this.name = name;
                this.CurrentParent = FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
                this.CurrentParent[PdfNames.Parent] = dictionary[PdfNames.AcroForm];
            }

            this.InitField();
        }
        #endregion

        #region Properties
        public string Text
        {
            get
            {
                // Reads V as a string, or null when it is absent; setting goes through
                // SetFieldValue.
                return this.CosFieldDictionary.GetStringValue("/V", null);
            }
            set
            {
                this.SetFieldValue(value);
            }
        }

        public bool Multiline
        {
            get
            {
                int z = this.FieldFlags;

                // Multiline is bit 0x1000 of FieldFlags.
                return (z & 0x1000) == 0x1000;
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z |= (0x1000);
                }
                else
                {
                    z &= (~0x1000);
                }

                this.FieldFlags = z;

                // Turning Multiline on clears Password and Comb. Those setters receive false,
                // which triggers no further clearing, so the chain stops here.
                if (this.Multiline)
                {
                    this.Password = false;
                    this.Comb = false;
                }
            }
        }

        public bool Scroll
        {
            get
            {
                int z = this.FieldFlags;

                // Scroll is the inverse of bit 0x800000: the property is true while the bit is
                // clear, so setting it true clears the bit.
                return !((z & 0x800000) == 0x800000);
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z &= (~0x800000);
                }
                else
                {
                    z |= (0x800000);
                }

                this.FieldFlags = z;
            }
        }

        public bool SpellCheck
        {
            get
            {
                int z = this.FieldFlags;

                // SpellCheck is likewise the inverse of bit 0x400000, so setting it true clears
                // the bit.
                return !((z & 0x400000) == 0x400000);
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z &= (~0x400000);
                }
                else
                {
                    z |= (0x400000);
                }

                this.FieldFlags = z;
            }
        }

        public bool Password
        {
            get
            {
                int z = this.FieldFlags;

                return (z & 0x2000) == 0x2000;
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z |= (0x2000);
                }
                else
                {
                    z &= (~0x2000);
                }

                this.FieldFlags = z;

                // Turning Password on clears Multiline and Comb, mirroring the Multiline setter.
                // As a result, at most one of the three stays set after any of these setters turns
                // one on.
                if (this.Password)
                {
                    this.Multiline = false;
                    this.Comb = false;
                }
            }
        }

        public bool Comb
        {
            get
            {
                int z = this.FieldFlags;

                return (z & 0x1000000) == 0x1000000;
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z |= (0x1000000);
                }
                else
                {
                    z &= (~0x1000000);
                }

                this.FieldFlags = z;

                // Comb tests the value passed in rather than re-reading the flags, with the same
                // effect of clearing Multiline and Password.
                if (value)
                {
                    this.Multiline = false;
                    this.Password = false;
                }
            }
        }

        public bool FileSelect
        {
            get
            {
                int z = this.FieldFlags;

                return (z & 0x100000) == 0x100000;
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z |= (0x100000);
                }
                else
                {
                    z &= (~0x100000);
                }

                this.FieldFlags = z;

                // A file-select field is forced to have no spell check, scrolling on, and neither
                // Password nor Multiline; Comb is left as it is.
                if (this.FileSelect)
                {
                    this.SpellCheck = false;
                    this.Scroll = true;
                    this.Password = false;
                    this.Multiline = false;
                }
            }
        }

        public string DefaultValue
        {
            get
            {
                return this.CosFieldDictionary.GetStringValue("/DV", null);
            }
            set
            {
                // Null assigns null to DV, and any other string, including an empty one, is stored
                // as a string.
                if (value == null)
                {
                    this.CosFieldDictionary[PdfNames.DV] = null;
                    return;
                }

                this.CosFieldDictionary[PdfNames.DV] = new PdfCosString(value);
            }
        }

        internal bool RichText
        {
            get
            {
                int z = this.FieldFlags;

                // RichText is bit 0x2000000 and, unlike the other flags, is internal and clears
                // nothing.
                return (z & 0x2000000) == 0x2000000;
            }
            set
            {
                int z = this.FieldFlags;

                if (value)
                {
                    z |= (0x2000000);
                }
                else
                {
                    z &= (~0x2000000);
                }

                this.FieldFlags = z;
            }
        }

        public int MaxLength
        {
            get
            {
                // A missing MaxLen reads as 0.
                return this.CosFieldDictionary.GetIntValue("/MaxLen", 0);
            }
            set
            {
                // The key is written only when the value changes, so setting 0 on a field without
                // MaxLen adds no key.
                if (this.MaxLength != value)
                {
                    this.CosFieldDictionary[PdfNames.MaxLen] = new PdfCosNumber(value);
                }
            }
        }
        #endregion

        #region Methods
        protected override void SetFieldValue(object value)
        {
            // When the new value passes the != check against Value, it is written to V as its
            // ToString text, so an integer 5 becomes the string 5, or null is assigned. Every
            // widget's normal appearance is then rebuilt to show it.
            if (value != this.Value)
            {
                if (value != null)
                {
                    this.CosFieldDictionary[PdfNames.V] = new PdfCosString(value.ToString());
                }
                else
                {
                    this.CosFieldDictionary[PdfNames.V] = null;
                }

                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    this.Widgets[i].BuildNormalAppearance();
                }
            }
        }

        internal override void ApplyFieldSettings(FdfFieldSettings settings)
        {
            // ReadOnly is turned off only for the two assignments and is restored before the base
            // settings and flags are applied.
            bool readOnly = this.ReadOnly;
            this.ReadOnly = false;
            this.Value = settings.Value;
            this.Text = settings.Value;
            this.ReadOnly = readOnly;

            base.ApplyFieldSettings(settings);

            // long.MaxValue means the setting is absent. When FieldFlags is present its flags
            // win and the method returns early; SetFieldFlags is consulted only otherwise.
            if (settings.FieldFlags != long.MaxValue)
            {
                // The setters run in order and clear each other. When both 0x1000 and 0x2000 are
                // present, Multiline is set and then cleared by Password, and a Comb bit would in
                // turn clear both.
                this.Multiline = (settings.FieldFlags & 0x1000L) == 0x1000L;
                this.Password = (settings.FieldFlags & 0x2000L) == 0x2000L;
                this.SpellCheck = !((settings.FieldFlags & 0x400000L) == 0x400000L);
                this.Scroll = !((settings.FieldFlags & 0x800000L) == 0x800000L);
                this.Comb = (settings.FieldFlags & 0x1000000L) == 0x1000000L;
                return;
            }

            if (settings.SetFieldFlags != long.MaxValue)
            {
                // Set flags only add: a property already on stays on, and a set bit turns
                // Multiline, Password or Comb on, or turns SpellCheck and Scroll off.
                this.Multiline = this.Multiline || (settings.SetFieldFlags & 0x1000L) == 0x1000L;
                this.Password = this.Password || (settings.SetFieldFlags & 0x2000L) == 0x2000L;
                this.SpellCheck = this.SpellCheck && !((settings.SetFieldFlags & 0x400000L) == 0x400000L);
                this.Scroll = this.Scroll && !((settings.SetFieldFlags & 0x800000L) == 0x800000L);
                this.Comb = this.Comb || (settings.SetFieldFlags & 0x1000000L) == 0x1000000L;
            }

            // ClearFieldFlags is read with the opposite sense to the branches above; a bit it
            // does not hold leaves its property as it is.
            if (settings.ClearFieldFlags != long.MaxValue)
            {
                // For example, a ClearFieldFlags value of 0x400000 turns SpellCheck on whether it
                // was on or off before.
                this.Multiline = this.Multiline && !((settings.ClearFieldFlags & 0x1000) == 0x1000);
                this.Password = this.Password && !((settings.ClearFieldFlags & 0x2000) == 0x2000);
                this.SpellCheck = this.SpellCheck || (settings.ClearFieldFlags & 0x400000) == 0x400000;
                this.Scroll = this.Scroll || (settings.ClearFieldFlags & 0x800000) == 0x800000;
                this.Comb = this.Comb && !((settings.ClearFieldFlags & 0x1000000) == 0x1000000);
            }
        }

        internal override void ImportFieldValue(XfdfField data)
        {
            // Follows the same pattern as ApplyFieldSettings: the value is assigned to both Value
            // and Text with ReadOnly off, then the earlier ReadOnly state is restored. No flags
            // are imported.
            bool readOnly = this.ReadOnly;
            this.ReadOnly = false;
            this.Value = data.Value;
            this.Text = data.Value;
            this.ReadOnly = readOnly;
        }
        #endregion
    }
}
