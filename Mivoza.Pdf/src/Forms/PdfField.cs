/*
 * Base class for form fields, wrapping a field dictionary and exposing its name, value, default
 * value, /Ff flag bits, additional JavaScript actions and widgets. Assigning CosFieldDictionary
 * rebuilds the fully qualified name by walking the Parent chain, then loads the actions from AA.
 * InitField creates the widgets, either from the dictionary itself when field and widget are
 * merged or from each Kids entry, and uses Type to choose the widget class, so subclasses set Type
 * first. Value and DefaultValue go through virtual get and set hooks that subclasses replace.
 * Renaming detaches the field from its form and attaches it again under the new name.
 */
using System;
using System.Collections.Generic;

using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents the PDF base class for field object.
    /// </summary>
    public class PdfField
    {
        #region Private Fields ****************************************************************

        private PdfFieldWidgetCollection widgets;
        protected string name;

        /// <summary>
        /// Subclasses write this field directly, which skips the name rebuild and action loading
        /// done by the CosFieldDictionary setter.
        /// </summary>
        internal PdfCosDictionary cosFieldDictionary;

        private PdfFieldType type;
        protected bool isUpdating;
        private PdfForm form;
        /// <summary>
        /// Holds the dictionary returned by FormFieldLoader.ExpandDottedName after each name
        /// assignment.
        /// </summary>
        private PdfCosDictionary namespaceParent;

        #region Field properties ---------------------------------
        protected object value;
        protected object defaultValue;
        #endregion

        #region Field actions ------------------------------------
        // K event
        private Actions.PdfJavaScriptAction keyPressAction;

        // V event
        private Actions.PdfJavaScriptAction validateAction;

        // F event
        private Actions.PdfJavaScriptAction formatAction;

        // C event
        private Actions.PdfJavaScriptAction calculateAction;
        #endregion

        #endregion

        #region Internal properties ***********************************************************

        internal PdfCosDictionary CosFieldDictionary
        {
            get { return cosFieldDictionary; }
            // Walks upward, prefixing each T with a dot. Child T "c" under "b" under "a" gives
            // "c", then "b.c", then "a.b.c". Because addDot is true only on the first pass, an
            // empty T on this dictionary is still taken; a kid without T under "b" under "a" gives
            // "", then "b", then "a.b". Any later ancestor without a T ends the walk.
            set
            {
                this.cosFieldDictionary = value;

                // fix field name
                var fullFieldName = "";
                var tempField = this.cosFieldDictionary;
                var addDot = true;

                while (true)
                {
                    string fieldName = tempField.GetStringValue("/T", "");
                    // Same as: fieldName is empty and this is not the first pass.
                    if (((fieldName != "") || addDot) == false)
                    {
                        // there is no point digging further
                        break;
                    }

                    if (fullFieldName != "")
                    {
                        fullFieldName = fieldName + "." + fullFieldName;
                    }
                    else
                    {
                        fullFieldName = fieldName;
                    }

                    var parent = tempField[PdfNames.Parent] as PdfCosDictionary;
                    addDot = false;
                    if (parent == null)
                    {
                        // nothing left to do
                        break;
                    }

                    tempField = parent;
                }

                // The setter replaces any name given to the constructor and only then reads the
                // actions.
                this.name = fullFieldName;

                // process field actions
                this.InitFieldActions();
            }
        }

        internal PdfCosDictionary CurrentParent
        {
            get { return namespaceParent; }
            set { this.namespaceParent = value; }
        }

        // gets list of dictionaries that make fully qualified field name
        internal List<PdfCosDictionary> FieldDictionaryHierarchy
        {
            // Builds the list from the outermost ancestor down to this dictionary. The dictionary
            // holding a Fields array is treated as the root and left out. For this → P1 → P2,
            // where P2 has Fields, the result is [P1, this].
            get
            {
                var nodes = new List<PdfCosDictionary> {
                    this.cosFieldDictionary
                };

                var tempField = this.cosFieldDictionary;
                PdfCosDictionary parent;
                while (true)
                {
                    parent = tempField[PdfNames.Parent] as PdfCosDictionary;
                    if (parent == null)
                    {
                        // nothing left to do
                        break;
                    }

                    tempField = parent;

                    bool hasFieldsKey = tempField[PdfNames.Fields] is PdfCosArray;
                    if (hasFieldsKey)
                    {
                        // we reach the acroform fields array
                        break;
                    }

                    nodes.Insert(0, tempField);
                }

                return nodes;
            }
        }

        internal int FieldFlags
        {
            // A missing /Ff reads as 0. The setter always writes the whole integer.
            get { return this.cosFieldDictionary.GetIntValue("/Ff", 0); }
            set { this.cosFieldDictionary[PdfNames.Ff] = new PdfCosNumber(value); }
        }

        internal bool IsUpdating
        {
            get { return this.isUpdating; }
            set { this.isUpdating = value; }
        }
        #endregion

        #region Public properties **************************************************************

        public PdfForm Form
        {
            get { return this.form; }
            internal set { this.form = value; }
        }

        public PdfFieldWidgetCollection Widgets
        {
            get { return this.widgets; }
        }

        /// <summary>
        /// Gets field type.
        /// </summary>
        public PdfFieldType Type
        {
            get { return this.type; }
            internal set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets or sets field name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                // Validation happens before the form is touched, so a bad name leaves the field
                // registered as it was.
                this.InspectName(value);

                // If the form already has a field under the new name, this field is removed from
                // the form's field list and from every page's list. In every case it is then
                // detached, its T and CurrentParent are updated, and it is attached under the new
                // name. The name field is updated last.
                if (this.form != null)
                {
                    if (this.form.Fields[value] != null)
                    {
                        this.form.Fields.RemoveWithoutSync(this);
                        for (int i = 0; i < this.form.Document.Pages.Count; i++)
                        {
                            this.form.Document.Pages[i].Fields.RemoveWithoutSync(this);
                        }
                    }
                    this.form.DetachField(this);
                }

                this.cosFieldDictionary[PdfNames.T] = new PdfCosString(value);
                this.namespaceParent = FormFieldLoader.ExpandDottedName(this.cosFieldDictionary);

                if (this.form != null)
                {
                    this.form.AttachField(this, value);
                }

                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets field value.
        /// </summary>
        public object Value
        {
            // Both accessors only forward to the virtual hooks, so the representation of the value
            // is entirely up to the subclass.
            get { return this.GetFieldValue(); }
            set { this.SetFieldValue(value); }
        }

        /// <summary>
        /// Gets or sets field default value.
        /// </summary>
        public object DefaultValue
        {
            get { return this.GetFieldDefaultValue(); }
            set { this.SetFieldDefaultValue(value); }
        }

        public virtual string AlternateName
        {
            get { return this.cosFieldDictionary.GetStringValue("/TU", null); }
            set
            {
                // Writes only when the text changes. Null is written as a null /TU entry.
                if (value != this.AlternateName)
                {
                    if (value != null)
                    {
                        this.cosFieldDictionary[PdfNames.TU] = new PdfCosString(value);
                    }
                    else
                    {
                        this.cosFieldDictionary[PdfNames.TU] = null;
                    }
                }
            }
        }

        public string MappingName
        {
            get { return this.cosFieldDictionary.GetStringValue("/TM", null); }
            set
            {
                if (value != this.MappingName)
                {
                    if (value != null)
                    {
                        this.cosFieldDictionary[PdfNames.TM] = new PdfCosString(value);
                    }
                    else
                    {
                        this.cosFieldDictionary[PdfNames.TM] = null;
                    }
                }
            }
        }

        /// <summary>
        /// The /Ff bits: 1 is read-only, 2 is required and 4 means not exported. Ff 5 reads as
        /// ReadOnly true, Required false and Export false.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                int flags = this.FieldFlags;
                return (flags & 1) == 1;
            }
            set
            {
                int flags = this.FieldFlags;
                if (value)
                {
                    flags |= 1; // bit 1
                }
                else
                {
                    flags &= ~1;
                }
                this.FieldFlags = flags;
            }
        }

        public bool Required
        {
            get
            {
                int flags = this.FieldFlags;
                return (flags & 2) == 2;
            }
            set
            {
                int flags = this.FieldFlags;
                if (value)
                {
                    flags |= 2; // bit 2
                }
                else
                {
                    flags &= ~2;
                }
                this.FieldFlags = flags;
            }
        }

        /// <summary>
        /// Inverted: Export is true while bit 4 is clear.
        /// </summary>
        public bool Export
        {
            get
            {
                int flags = this.FieldFlags;
                return (flags & 4) != 4; // bit 3
            }
            set
            {
                int flags = this.FieldFlags;
                if (value)
                {
                    flags &= ~4; // bit 3
                }
                else
                {
                    flags |= 4; // bit 3
                }
                this.FieldFlags = flags;
            }
        }

        #region Actions ------------------------------------------
        /// <summary>
        /// Gets or sets key press action.
        /// </summary>
        public Actions.PdfJavaScriptAction KeyPressAction
        {
            get { return this.keyPressAction; }
            // Each action setter stores the action and mirrors it into AA under its event key.
            // Null clears that key.
            set
            {
                this.keyPressAction = value;
                this.UpdateAA("/K", this.keyPressAction);
            }
        }

        /// <summary>
        /// Gets or sets format action.
        /// </summary>
        public Actions.PdfJavaScriptAction FormatAction
        {
            get { return this.formatAction; }
            set
            {
                this.formatAction = value;
                this.UpdateAA("/F", this.formatAction);
            }
        }

        /// <summary>
        /// Gets or sets validate action.
        /// </summary>
        public Actions.PdfJavaScriptAction ValidateAction
        {
            get { return this.validateAction; }
            set
            {
                this.validateAction = value;
                this.UpdateAA("/V", this.validateAction);
            }
        }

        /// <summary>
        /// Gets or sets calculate action.
        /// </summary>
        public Actions.PdfJavaScriptAction CalculateAction
        {
            get { return this.calculateAction; }
            set
            {
                this.calculateAction = value;
                this.UpdateAA("/C", this.calculateAction);
            }
        }
        #endregion

        /// <summary>
        /// Read as a string, with "" when /V is absent.
        /// </summary>
        protected virtual object GetFieldValue()
        {
            return this.cosFieldDictionary.GetStringValue("/V", "");
        }

        protected virtual void SetFieldValue(object value)
        {
            if (value == this.Value)
            {
                // no need to do anything
                return;
            }

            // Null is written as an empty string and anything else through ToString.
            var strVal = (value != null) ? value.ToString() : "";
            this.cosFieldDictionary[PdfNames.V] = new PdfCosString(strVal);
        }

        /// <summary>
        /// Read as a string, with "" when /DV is absent.
        /// </summary>
        protected virtual object GetFieldDefaultValue()
        {
            return this.cosFieldDictionary.GetStringValue("/DV", "");
        }

        protected virtual void SetFieldDefaultValue(object value)
        {
            var strVal = (value != null) ? value.ToString() : "";
            this.cosFieldDictionary[PdfNames.DV] = new PdfCosString(strVal);
        }

        /// <summary>
        /// Hook for subclasses; the base class draws nothing.
        /// </summary>
        protected internal virtual void CreateAppearance()
        {
            // do nothing
        }
        #endregion

        #region Internal methods **************************************************************

        /// <summary>
        /// Type stays Unknown until a subclass sets it, and the name is not validated here.
        /// </summary>
        internal PdfField(string name)
        {
            this.name = name;

            this.widgets = new PdfFieldWidgetCollection(this);
            this.type = PdfFieldType.Unknown;

            cosFieldDictionary = new PdfCosDictionaryContainer();
        }

        /// <summary>
        /// Only applies when field and widget share one dictionary. The widget's position in its
        /// page's annotations is taken before the split. The split-off dictionary then replaces the
        /// widget's annotation dictionary and the entry at that same index in the page's /Annots
        /// array.
        /// </summary>
        internal void SplitWidgetDictionary()
        {
            string subType = this.cosFieldDictionary.GetStringValue("/Subtype", "");
            if (subType != "/Widget")
            {
                return;
            }

            int annotationIndex = -1;
            if ((this.widgets[0].Page != null) && (this.widgets[0].Page.Annotations != null))
            {
                annotationIndex = this.widgets[0].Page.Annotations.IndexOf(this.widgets[0]);
            }

            PdfCosDictionary widgetDictionary = FormFieldLoader.SplitWidget(this.cosFieldDictionary);
            if (widgetDictionary != null)
            {
                this.widgets[0].AnnotationDictionary = widgetDictionary;
                if (annotationIndex != -1)
                {
                    var annots = this.widgets[0].Page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
                    annots[annotationIndex] = widgetDictionary;
                }
            }
        }

        /// <summary>
        /// A merged dictionary yields one widget and otherwise each Kids entry yields one, in array
        /// order. Without Kids no widget is added.
        /// </summary>
        internal void InitField()
        {
            string subType = this.cosFieldDictionary.GetStringValue("/Subtype", "");

            bool hasWidget = subType == "/Widget";

            if (hasWidget)
            {
                PdfFieldWidget fieldWidget = CreateFieldWidget(this.cosFieldDictionary);

                this.widgets.Add(fieldWidget);
            }
            else
            {
                var kids = this.cosFieldDictionary[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        var widgetCosDictionary = kids[i] as PdfCosDictionary;

                        PdfFieldWidget fieldWidget = CreateFieldWidget(widgetCosDictionary);

                        this.widgets.Add(fieldWidget);
                    }
                }
            }
        }

        /// <summary>
        /// "a.b" passes. "", "a." and "a. .b" throw, because Split produces an empty or blank
        /// segment.
        /// </summary>
        internal void InspectName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Name cannot be null or empty.");
            }

            foreach (string singleName in name.Split('.'))
            {
                if ((singleName.Trim()) == "")
                {
                    throw new ArgumentException("Invalid field name \"" + name + "\". Empty string is not allowed between dots (.)", "name");
                }
            }
        }

        /// <summary>
        /// A value of long.MaxValue means "not set". When the first setting is present, it wins and
        /// the others are ignored. Otherwise the second turns on the flags of the bits it holds, and
        /// the third, applied after it, turns off those of its bits.
        /// </summary>
        internal virtual void ApplyFieldSettings(FdfFieldSettings settings)
        {
            // FieldFlags 6 gives ReadOnly false, Required true and Export false.
            if (settings.FieldFlags != long.MaxValue)
            {
                this.ReadOnly = (settings.FieldFlags & 1L) == 1L;
                this.Required = (settings.FieldFlags & 2L) == 2L;
                // Bit 3 in /Ff means not exported.
                this.Export = (settings.FieldFlags & 4L) != 4L;
                return;
            }

            // On a field with no flags set, SetFieldFlags 3 turns on read-only and required, and a
            // ClearFieldFlags of 1 applied next turns read-only off again, leaving only required.
            if (settings.SetFieldFlags != long.MaxValue)
            {
                this.ReadOnly = this.ReadOnly || (settings.SetFieldFlags & 1L) == 1L;
                this.Required = this.Required || (settings.SetFieldFlags & 2L) == 2L;
                this.Export = this.Export && (settings.SetFieldFlags & 4L) != 4L;
            }

            if (settings.ClearFieldFlags != long.MaxValue)
            {
                // Negated: a set bit clears the flag, and clearing bit 3 makes the field exported;
                // a bit it does not hold leaves its flag as it is.
                this.ReadOnly = this.ReadOnly && (settings.ClearFieldFlags & 1L) != 1L;
                this.Required = this.Required && (settings.ClearFieldFlags & 2L) != 2L;
                this.Export = this.Export || (settings.ClearFieldFlags & 4L) == 4L;
            }
        }

        /// <summary>
        /// The base class writes the value as given, without touching the read-only flag.
        /// </summary>
        internal virtual void ImportFieldValue(XfdfField data)
        {
            this.Value = data.Value;
        }

        internal virtual void UpdateFieldValue(string[] values)
        {
            // Only the first element is used, and an empty array throws IndexOutOfRangeException.
            this.Value = values[0];
        }
        #endregion

        #region Private methods ***************************************************************

        private PdfFieldWidget CreateFieldWidget(PdfCosDictionary cosDictionary)
        {
            PdfFieldWidget fieldWidget = null;
            // Type chooses the widget class. A type not listed here returns null.
            switch (this.type)
            {
                case PdfFieldType.TextBox:
                    fieldWidget = new PdfTextBoxWidget(cosDictionary);
                    break;
                case PdfFieldType.PushButton:
                    fieldWidget = new PdfPushButtonWidget(cosDictionary);
                    break;
                case PdfFieldType.CheckBox:
                    fieldWidget = new PdfCheckBoxWidget(cosDictionary);
                    break;
                case PdfFieldType.RadioButton:
                    fieldWidget = new PdfRadioButtonWidget(cosDictionary);
                    break;
                case PdfFieldType.ComboBox:
                    fieldWidget = new PdfComboBoxWidget(cosDictionary);
                    break;
                case PdfFieldType.ListBox:
                    fieldWidget = new PdfListBoxWidget(cosDictionary);
                    break;
                case PdfFieldType.Signature:
                    fieldWidget = new PdfSignatureWidget(cosDictionary);
                    break;
                case PdfFieldType.Unknown:
                    fieldWidget = new PdfFieldWidget(cosDictionary);
                    break;
            }
            return fieldWidget;
        }

        private void InitFieldActions()
        {
            // Each of the C, F, V and K entries that is a dictionary is wrapped as a
            // PdfJavaScriptAction. An absent entry leaves the action field as it was.
            var actions = this.cosFieldDictionary[PdfNames.AA] as PdfCosDictionary;

            if (actions != null)
            {
                var actionDictionary = actions[PdfNames.C] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    this.calculateAction = new Actions.PdfJavaScriptAction(actionDictionary);
                }

                actionDictionary = actions[PdfNames.F] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    this.formatAction = new Actions.PdfJavaScriptAction(actionDictionary);
                }

                actionDictionary = actions[PdfNames.V] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    this.validateAction = new Actions.PdfJavaScriptAction(actionDictionary);
                }

                actionDictionary = actions[PdfNames.K] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    this.keyPressAction = new Actions.PdfJavaScriptAction(actionDictionary);
                }
            }
        }

        private void UpdateAA(string key, Actions.PdfAction action)
        {
            PdfCosDictionary actions;
            if (action != null)
            {
                // The AA dictionary is created only when there is an action to store.
                actions = this.cosFieldDictionary[PdfNames.AA] as PdfCosDictionary;
                if (actions == null)
                {
                    actions = new PdfCosDictionary();
                    this.cosFieldDictionary[PdfNames.AA] = actions;
                }

                actions[key] = action.CosAction;
            }
            else
            {
                actions = this.cosFieldDictionary[PdfNames.AA] as PdfCosDictionary;
                if (actions != null)
                {
                    // After clearing the key, AA itself is set to null once it reports no entries.
                    actions[key] = null;

                    if (actions.Count == 0)
                    {
                        this.cosFieldDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }
        #endregion
    }
}
