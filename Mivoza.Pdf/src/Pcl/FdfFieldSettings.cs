/*
 * Holds what was read for one leaf field of an FDF field tree: its dotted full name, either one
 * value or a list of values, and six flag numbers. Each flag starts at long.MaxValue, and
 * FdfStorage also uses long.MaxValue as the default when a key is absent. So that number means the
 * key was missing, or that it held that very number.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    internal class FdfFieldSettings
    {
        private string _name;
        private string _value;
        /// <summary>
        /// Filled only when /V is an array; in that case Value stays null.
        /// </summary>
        private string[] _values;
        private PdfCosArray _parentArray;
        /// <summary>
        /// These three back FieldFlags, SetFieldFlags and ClearFieldFlags, which ReadFields fills
        /// from /Ff, /SetFf and /ClrF.
        /// </summary>
        private long _flags = long.MaxValue;
        private long _flagsSetMask = long.MaxValue;
        private long _flagsClrMask = long.MaxValue;
        /// <summary>
        /// These three back AnnotationFlags, SetAnnotationFlags and ClearAnnotationFlags, which
        /// ReadFields fills from /F, /SetF and /ClrF.
        /// </summary>
        private long _fieldFlags = long.MaxValue;
        private long _fieldFlagsSetMask = long.MaxValue;
        private long _fieldFlagsClrMask = long.MaxValue;

        internal FdfFieldSettings()
        {
        }
        internal string FullName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        internal string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        internal string[] Values
        {
            get
            {
                return _values;
            }
            set
            {
                _values = value;
            }
        }
        internal long FieldFlags
        {
            get
            {
                return _flags;
            }
            set
            {
                _flags = value;
            }
        }
        internal long SetFieldFlags
        {
            get
            {
                return _flagsSetMask;
            }
            set
            {
                _flagsSetMask = value;
            }
        }
        internal long ClearFieldFlags
        {
            get
            {
                return _flagsClrMask;
            }
            set
            {
                _flagsClrMask = value;
            }
        }
        internal long AnnotationFlags
        {
            get
            {
                return _fieldFlags;
            }
            set
            {
                _fieldFlags = value;
            }
        }
        internal long SetAnnotationFlags
        {
            get
            {
                return _fieldFlagsSetMask;
            }
            set
            {
                _fieldFlagsSetMask = value;
            }
        }
        internal long ClearAnnotationFlags
        {
            get
            {
                return _fieldFlagsClrMask;
            }
            set
            {
                _fieldFlagsClrMask = value;
            }
        }
        internal PdfCosArray ParentArray
        {
            get
            {
                return _parentArray;
            }
            set
            {
                _parentArray = value;
            }
        }
    }
}
