/*
 * Wraps the signature field lock dictionary and reads and writes its Action and Fields entries
 * directly on that dictionary. The public constructor creates a new dictionary preset to lock all
 * fields, while the internal one wraps a dictionary read from a field. CosDictionary hands the
 * same instance back, so the owning field can store it under its Lock key.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.Collections.Generic;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents action for the signature lock form field.
    /// </summary>
    public class PdfSignatureLockFieldAction
    {
        #region Fields
        private PdfCosDictionary dictionary;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes new instance of the PdfSignatureLockFieldAction class.
        /// </summary>
        public PdfSignatureLockFieldAction()
            : this(new PdfCosDictionaryContainer())
        {
            // A new lock dictionary gets its Type and an Action of All, which matches the getter's
            // default.
            this.dictionary[PdfNames.Type] = PdfNames.SigFieldLock;
            this.dictionary[PdfNames.Action] = PdfNames.All;
        }

        internal PdfSignatureLockFieldAction(PdfCosDictionary dictionary)
        {
            // Only the reference is stored, so property changes made here edit the caller's
            // dictionary.
            this.dictionary = dictionary;
        }
        #endregion

        #region Properties
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets lock field action type. Default value is PdfSignatureLockType.All.
        /// </summary>
        public PdfSignatureLockType SignatureLockType
        {
            get
            {
                PdfSignatureLockType type = PdfSignatureLockType.All;

                // A missing Action reads as /All, and any value other than the three listed also
                // falls back to All.
                string value = this.dictionary.GetStringValue("/Action", "/All");

                if (value == "/All")
                {
                    type = PdfSignatureLockType.All;
                }
                else if (value == "/Exclude")
                {
                    type = PdfSignatureLockType.Exclude;
                }
                else if (value == "/Include")
                {
                    type = PdfSignatureLockType.Include;
                }

                return type;
            }
            set
            {
                // The name is the enum member's name with a leading slash, so Exclude becomes
                // /Exclude, which the getter maps back.
                this.dictionary[PdfNames.Action] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets fields for the lock field action. Default value is empty array.
        /// </summary>
        public string[] Fields
        {
            get
            {
                List<string> fields = new List<string>();

                // A missing Fields entry, or one that is not an array, gives an empty array rather
                // than null.
                PdfCosArray array = this.dictionary[PdfNames.Fields] as PdfCosArray;

                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        fields.Add(array.GetElementAsString(i));
                    }
                }

                return fields.ToArray();
            }
            set
            {
                // Null assigns null to the Fields key, while an empty array writes an empty Fields
                // array.
                if (value == null)
                {
                    this.dictionary[PdfNames.Fields] = null;
                    return;
                }

                PdfCosArray array = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    array.Add(new PdfCosString(value[i]));
                }

                this.dictionary[PdfNames.Fields] = array;
            }
        }
        #endregion
    }
}
