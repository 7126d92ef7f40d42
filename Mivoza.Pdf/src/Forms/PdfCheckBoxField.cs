/*
 * Builds a check box form field, either from scratch or from a dictionary that has already been
 * loaded, and maps the field's value onto the checked state of its widgets. Checked is true when
 * any widget is checked, and setting it changes every widget. Value returns the export value of
 * the first checked widget, and accepts null, a bool or an export value to match. The FDF and XFDF
 * imports clear the read-only flag while they write the value and then restore it.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents check box field.
    /// </summary>
    public class PdfCheckBoxField : PdfField
    {
        #region Public constructors ************************************************************

        /// <summary>
        /// Initializes new instance of the PdfCheckBoxField.
        /// </summary>
        /// <param name="name">Field name.</param>
        public PdfCheckBoxField(string name)
            : base(name)
        {
            // Validation runs before anything is written. Null or "" throws ArgumentNullException,
            // and an empty segment between dots, as in "a..b", throws ArgumentException.
            this.InspectName(name);

            // Type has to be set before InitField, because CreateFieldWidget picks the widget
            // class from it. Here it gives a PdfCheckBoxWidget, which the casts at the end of the
            // constructor rely on.
            this.Type = PdfFieldType.CheckBox;

            // The field keys (FT, T, V) and the widget annotation keys (Type, Subtype, Rect, F,
            // AP) share one dictionary. Because Subtype is /Widget, InitField builds exactly one
            // widget from this same dictionary.
            this.cosFieldDictionary[PdfNames.FT] = PdfNames.Btn;
            this.cosFieldDictionary[PdfNames.Type] = PdfNames.Annot;
            this.cosFieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            this.cosFieldDictionary[PdfNames.H] = PdfNames.I;
            // AS and V both start at Off, so a new field is unchecked.
            this.cosFieldDictionary[PdfNames.AS] = PdfNames.Off;
            this.cosFieldDictionary[PdfNames.V] = PdfNames.Off;
            // The 1 by 1 rectangle matches the 1 by 1 appearances assigned at the end of the
            // constructor.
            this.cosFieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            this.cosFieldDictionary[PdfNames.F] = new PdfCosNumber(4d);
            this.cosFieldDictionary[PdfNames.T] = new PdfCosString(name);

            var bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);

            this.cosFieldDictionary[PdfNames.BS] = bs;

            // Yes is listed as a state name under the normal appearance dictionary, with a null
            // entry until an appearance is assigned.
            var onStateAppearance = new PdfCosDictionary();
            onStateAppearance[PdfNames.Yes] = PdfCosNull.Instance;

            var ap = new PdfCosDictionary();
            ap[PdfNames.N] = onStateAppearance;

            this.cosFieldDictionary[PdfNames.AP] = ap;

            // Runs after T is stored. The dictionary returned by ExpandDottedName is kept as
            // CurrentParent.
            this.CurrentParent = FormFieldLoader.ExpandDottedName(this.cosFieldDictionary);

            this.InitField();

            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
            (this.Widgets[0] as PdfCheckBoxWidget).CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
            (this.Widgets[0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
        }
        #endregion

        #region internal constructors ************************************************************
        /// <summary>
        /// Loading path: the name is not validated here. The CosFieldDictionary setter rebuilds the
        /// name from the T chain and reads the AA actions. When initName is true, that name is then
        /// replaced by the given one and CurrentParent is computed.
        /// </summary>
        internal PdfCheckBoxField(string name, PdfCosDictionary cosFieldDictionary, bool initName) : base(name)
        {
            this.Type = PdfFieldType.CheckBox;
            this.CosFieldDictionary = cosFieldDictionary;
            if (initName)
            {
                this.name = name;
                this.CurrentParent = FormFieldLoader.ExpandDottedName(this.cosFieldDictionary);
            }

            this.InitField();
        }
        #endregion


        #region Public properties ************************************************************
        /// <summary>
        /// The getter ORs the state of every widget, so a field with no widgets reads false. The
        /// setter applies the same state to all widgets.
        /// </summary>
        public bool Checked
        {
            get
            {
                bool hasOneChecked = false;
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    PdfCheckBoxWidget checkBoxWidget = this.Widgets[i] as PdfCheckBoxWidget;
                    hasOneChecked = hasOneChecked || checkBoxWidget.Checked;
                }
                return hasOneChecked;

            }
            set
            {
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    PdfCheckBoxWidget checkBoxWidget = this.Widgets[i] as PdfCheckBoxWidget;
                    checkBoxWidget.Checked = value;
                }

            }
        }
        #endregion

        #region Protected methods ***********************************************************

        /// <summary>
        /// Widgets are checked in collection order. If widgets exporting "A" and "B" are both
        /// checked, this returns "A". With none checked it returns "".
        /// </summary>
        protected override object GetFieldValue()
        {
            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfCheckBoxWidget checkBoxWidget = this.Widgets[i] as PdfCheckBoxWidget;
                if (checkBoxWidget.Checked)
                {
                    return checkBoxWidget.ExportValue;
                }
            }
            return "";
        }

        /// <summary>
        /// Null unchecks everything, and only a value of type bool sets every widget to that state.
        /// Anything else, including the string "true", is compared as text against each
        /// ExportValue. All widgets are first unchecked, and then only the first match is checked.
        /// With exports "A" and "Yes", the value "Yes" checks the second widget. A value that
        /// matches nothing leaves all widgets unchecked.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                this.Checked = false;
                return;
            }

            if (value.GetType() == typeof(bool))
            {
                this.Checked = (bool)value;
                return;
            }

            var exportValue = value.ToString();
            this.Checked = false;
            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfCheckBoxWidget checkBoxWidget = this.Widgets[i] as PdfCheckBoxWidget;
                if (checkBoxWidget.ExportValue == exportValue)
                {
                    checkBoxWidget.Checked = true;
                    return;
                }
            }

        }

        /// <summary>
        /// Stored as a PDF name rather than a string, unlike the base class. Null becomes an empty
        /// name.
        /// </summary>
        protected override void SetFieldDefaultValue(object value)
        {
            var strVal = (value != null) ? value.ToString() : "";
            this.cosFieldDictionary[PdfNames.DV] = new PdfCosName(strVal);
        }

        #endregion

        #region Internal methods ************************************************************

        /// <summary>
        /// An empty value leaves the state untouched. A leading slash is removed, so "/Yes" becomes
        /// "Yes". base.ApplyFieldSettings runs after the old read-only state is restored, so any
        /// flags in the settings win over it.
        /// </summary>
        internal override void ApplyFieldSettings(FdfFieldSettings settings)
        {
            var old = this.ReadOnly;
            this.ReadOnly = false;
            if (settings.Value.Length > 0)
            {
                int start = settings.Value.StartsWith("/") ? 1 : 0;
                this.Value = settings.Value.Substring(start);
            }
            this.ReadOnly = old;

            base.ApplyFieldSettings(settings);
        }

        /// <summary>
        /// Unlike the FDF path, the value is written as given, without stripping a slash, and the
        /// base settings are not applied.
        /// </summary>
        internal override void ImportFieldValue(XfdfField data)
        {
            bool old = this.ReadOnly;
            this.ReadOnly = false;
            this.Value = data.Value;
            this.ReadOnly = old;
        }
        #endregion
    }
}
