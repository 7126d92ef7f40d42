/*
 * Wraps an optional content group dictionary and exposes its name, default state, lock flag and
 * three usage states as properties. A new group builds its own dictionary with Type OCG and a
 * generated resource name, while a group read from an existing dictionary uses that dictionary
 * directly. Name and the visibility, print and export states are read from and written to the
 * dictionary on every access, whereas DefaultState and Locked live only in fields. The three usage
 * setters share one Usage dictionary, and each checks its own getter before changing anything, so
 * reads and writes stay consistent.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    /// <summary>
    /// Every property except DefaultState, Locked and ResourceName is backed by cosObject, so
    /// replacing CosObject changes what those properties report.
    /// </summary>
    public class PdfOptionalContentGroup
    {
        private PdfCosDictionary cosObject;
        private string ocgName;
        private PdfOptionalContentGroupDefaultState defaultState;
        private bool locked;


        public PdfOptionalContentGroup()
        {
            // Gives every new group a unique internal name, built from a GUID with no hyphens.
            ocgName = "/OCG_" + Guid.NewGuid().ToString("N");
            // The dictionary is created as a PdfCosDictionaryContainer, although the field and the
            // CosObject property are typed as PdfCosDictionary.
            cosObject = new PdfCosDictionaryContainer();
            cosObject[PdfNames.Type] = PdfNames.OCG;
            // A new group starts On and unlocked; nothing in this class stores these two values in
            // the dictionary.
            defaultState = PdfOptionalContentGroupDefaultState.On;
            locked = false;
        }

        /// <summary>
        /// Groups read from an existing dictionary have no default state set, so their state is
        /// left to the document's configuration.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary cosOCGDictionary)
        {
            // The passed dictionary is kept as is, so later property writes change it in place,
            // and ResourceName stays null here until it is assigned.
            cosObject = cosOCGDictionary;
            defaultState = PdfOptionalContentGroupDefaultState.None;
        }

        /// <summary>
        /// Swapping the dictionary does not touch ocgName, defaultState or locked, which keep their
        /// current values.
        /// </summary>
        internal PdfCosDictionary CosObject
        {
            get { return cosObject; }
            set { cosObject = value; }
        }

        /// <summary>
        /// For a new group this returns the generated "/OCG_" name, for example "/OCG_" followed by
        /// 32 hex digits.
        /// </summary>
        internal string ResourceName
        {
            get { return ocgName; }
            set { ocgName = value; }
        }

        public string Name
        {
            get
            {
                // Returns null when the dictionary has no Name entry.
                return cosObject.GetStringValue("/Name", null);
            }
            set
            {
                // An empty name is rejected the same way as a null one.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                // The name is stored as a COS string under the Name key, replacing any earlier
                // value.
                cosObject[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Stored only in this object; on a group read from a dictionary it starts as None.
        /// </summary>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get { return defaultState; }
            set { defaultState = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// The getter returns VisibleWhenOn unless the Usage/View/ViewState entry is exactly ON or
        /// OFF.
        /// </summary>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            get
            {
                // The default is the result whenever any link in the Usage, View, ViewState chain
                // is missing or is not a dictionary.
                PdfOptionalContentGroupVisibilityState visibilityState = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;
                PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                if (usageDictionary != null)
                {
                    PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
                    if (viewDictionary != null)
                    {
                        // An absent ViewState reads as an empty string, which matches neither
                        // branch and so keeps VisibleWhenOn.
                        string viewState = viewDictionary.GetStringValue("/ViewState", "");

                        // The comparison is against the name text including its leading slash, so
                        // only the exact values /ON and /OFF change the result.
                        if (viewState == "/ON")
                        {
                            visibilityState = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (viewState == "/OFF")
                        {
                            visibilityState = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }

                return visibilityState;
            }
            set
            {
                // Assigning the value the group already has does nothing, so no empty Usage
                // dictionary is created.
                if (value != this.VisibilityState)
                {
                    // With no Usage dictionary the getter reports VisibleWhenOn, so after the
                    // change check only AlwaysVisible or NeverVisible arrive here in that case,
                    // and they get a fresh Usage dictionary.
                    PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                    // A Usage dictionary is created only when an ON or OFF state has to be stored.
                    if (usageDictionary == null)
                    {
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            usageDictionary = new PdfCosDictionary();
                            cosObject[PdfNames.Usage] = usageDictionary;
                        }
                    }

                    // Switching back to the default removes the View entry, and the getter then
                    // falls back to VisibleWhenOn.
                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // Only the View entry is cleared, so the Usage dictionary remains,
                        // possibly empty; for example, setting AlwaysVisible and then
                        // VisibleWhenOn on a new group leaves an empty Usage dictionary behind.
                        usageDictionary[PdfNames.View] = null;
                    }
                    else
                    {
                        // An existing View dictionary is reused, so any other entries it holds are
                        // kept and only ViewState is overwritten.
                        PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
                        if (viewDictionary == null)
                        {
                            viewDictionary = new PdfCosDictionary();
                            usageDictionary[PdfNames.View] = viewDictionary;
                        }

                        // For example, NeverVisible writes /OFF, which the getter reads back as
                        // NeverVisible.
                        viewDictionary[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns PrintWhenVisible unless Usage/Print/PrintState is exactly ON or OFF.
        /// </summary>
        public PdfOptionalContentGroupPrintState PrintState
        {
            get
            {
                // The default applies when Usage, Print or PrintState is absent or PrintState
                // holds any value other than /ON or /OFF.
                PdfOptionalContentGroupPrintState printState = PdfOptionalContentGroupPrintState.PrintWhenVisible;
                PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                if (usageDictionary != null)
                {
                    PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;

                    if (printDictionary != null)
                    {
                        // A missing PrintState reads as an empty string and keeps
                        // PrintWhenVisible.
                        string viewState = printDictionary.GetStringValue("/PrintState", "");

                        if (viewState == "/ON")
                        {
                            printState = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (viewState == "/OFF")
                        {
                            printState = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }

                return printState;
            }
            set
            {
                // An unchanged value is skipped, so no Usage dictionary is added without a reason.
                if (value != this.PrintState)
                {
                    PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                    if (usageDictionary == null)
                    {
                        // Reaching here without a Usage dictionary means the getter gave
                        // PrintWhenVisible, so the value is one of the forced states that need
                        // storage.
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            usageDictionary = new PdfCosDictionary();
                            cosObject[PdfNames.Usage] = usageDictionary;
                        }
                    }

                    // Removing the Print entry restores the default; the getter reads
                    // PrintWhenVisible when the entry is absent.
                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        // Clearing Print leaves the Usage dictionary and its View and Export
                        // entries untouched.
                        usageDictionary[PdfNames.Print] = null;
                    }
                    else
                    {
                        // A Print dictionary that already exists is reused, so only its PrintState
                        // entry is replaced.
                        PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printDictionary == null)
                        {
                            printDictionary = new PdfCosDictionary();
                            usageDictionary[PdfNames.Print] = printDictionary;
                        }

                        // AlwaysPrint maps to /ON and NeverPrint to /OFF, the same two names the
                        // getter tests for.
                        printDictionary[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns ExportWhenVisible unless Usage/Export/ExportState is exactly ON or
        /// OFF.
        /// </summary>
        public PdfOptionalContentGroupExportState ExportState
        {
            get
            {
                // Export follows the same pattern as print and view, reading Usage, then Export,
                // then ExportState.
                PdfOptionalContentGroupExportState exportState = PdfOptionalContentGroupExportState.ExportWhenVisible;

                PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                if (usageDictionary != null)
                {
                    PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;

                    if (exportDictionary != null)
                    {
                        // An absent ExportState yields an empty string and the ExportWhenVisible
                        // default.
                        string exportStateString = exportDictionary.GetStringValue("/ExportState", "");

                        if (exportStateString == "/ON")
                        {
                            exportState = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (exportStateString == "/OFF")
                        {
                            exportState = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }

                return exportState;
            }
            set
            {
                // An unchanged value is skipped, so setting the default on a fresh group writes
                // nothing.
                if (value != this.ExportState)
                {
                    PdfCosDictionary usageDictionary = cosObject[PdfNames.Usage] as PdfCosDictionary;

                    if (usageDictionary == null)
                    {
                        // Only AlwaysExport or NeverExport create Usage, because the default is
                        // expressed by leaving the entry out.
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            usageDictionary = new PdfCosDictionary();
                            cosObject[PdfNames.Usage] = usageDictionary;
                        }
                    }

                    // Removing the Export entry brings back the default reading of
                    // ExportWhenVisible.
                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        // Other usage entries such as View and Print are unaffected by clearing
                        // Export.
                        usageDictionary[PdfNames.Export] = null;
                    }
                    else
                    {
                        PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportDictionary == null)
                        {
                            exportDictionary = new PdfCosDictionary();
                            usageDictionary[PdfNames.Export] = exportDictionary;
                        }

                        // The stored name is /ON or /OFF, so a later read returns exactly the
                        // value just set.
                        exportDictionary[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }
    }
}
