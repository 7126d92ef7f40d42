using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents ResetForm PDF action.
    /// </summary>
    public class PdfResetFormAction :
        PdfAction
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfResetFormAction"/> class.
        /// </summary>
        public PdfResetFormAction()
        {
            this.CosAction[PdfNames.S] = PdfNames.ResetForm;
            this.fields = new List<string>();
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfResetFormAction"/> class.
        /// </summary>
        /// <param name="cosAction">COS dictionary detailing the action.</param>
        internal PdfResetFormAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
            this.fields = new List<string>();
            // A missing /Fields leaves the list empty; entries that are not strings are skipped.
            PdfCosArray array = cosAction.GetKeyValueAsArray("/Fields", null);
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosString current = array.GetElement(i) as PdfCosString;
                    if (current != null)
                    {
                        this.fields.Add(current.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets array of fully qualified names of the fields that will be reset.
        /// If <see cref="PdfResetFormAction.ResetFields"/> property value is true
        /// all specified fields will be excluded from reset, otherwise only specified fields will be reset.
        /// </summary>
        public List<string> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                // Null removes /Fields but leaves the old list in place, so the getter still
                // returns it.
                if (value == null)
                {
                    this.CosAction[PdfNames.Fields] = null;
                }
                else
                {
                    // The list is shared with the caller; later edits to it are not written back
                    // until Fields is assigned again.
                    this.fields = value;
                    PdfCosArray array = this.CosAction[PdfNames.Fields] as PdfCosArray;
                    if (array == null)
                    {
                        array = new PdfCosArray();
                        this.CosAction[PdfNames.Fields] = array;
                    }
                    // The array is cleared and refilled, so the assigned list replaces its
                    // contents entirely.
                    array.Clear();
                    for (int i = 0; i < fields.Count; i++)
                    {
                        PdfCosString current = new PdfCosString(fields[i]);
                        array.Add(current);
                    }
                }
            }
        }

        /// <summary>
        /// Gets value that specified whether all fields should be reset (value is true) or just specified fields (value is false).
        /// </summary>
        public bool ResetFields
        {
            get
            {
                int flags = this.CosAction.GetIntValue("/Flags", 0);
                // Only bit 1 of /Flags counts: if it is set, ResetFields is true, and if it is
                // clear, ResetFields is false.
                return (flags & 1) == 1;
            }
            set
            {
                // Writes the whole /Flags value, so any other bits are lost.
                int flags = value ? 1 : 0;
                this.CosAction[PdfNames.Flags] = new PdfCosNumber(flags);
            }
        }

        protected List<string> fields;
    }
}
