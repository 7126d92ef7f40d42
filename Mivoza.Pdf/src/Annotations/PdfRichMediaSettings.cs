/*
 * Wraps a rich media settings dictionary together with activation and deactivation objects kept in
 * step with its Activation and Deactivation entries. Both constructors end with both objects set.
 * Existing dictionaries are wrapped as found, and missing ones are created through the setters,
 * which also write the new dictionaries into the settings.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaSettings
    {
        #region Internal

        private PdfCosDictionary dictionary;

        #endregion

        #region Private

        private PdfRichMediaActivation mediaActivation;

        private PdfRichMediaDeactivation mediaDeactivation;

        #endregion

        #region PdfRichMediaSettings()

        public PdfRichMediaSettings()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaSettings;
            MediaActivation = new PdfRichMediaActivation();
            MediaDeactivation = new PdfRichMediaDeactivation();
        }

        internal PdfRichMediaSettings(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // An Activation entry that isn't a dictionary counts as missing and is replaced with a
            // new default activation dictionary.
            var activationDictionary = dictionary[PdfNames.Activation] as PdfCosDictionary;
            if (activationDictionary != null)
            {
                mediaActivation = new PdfRichMediaActivation(activationDictionary);
            }
            else
            {
                MediaActivation = new PdfRichMediaActivation();
            }

            // The same rule applies to Deactivation: anything other than a dictionary is replaced
            // through the setter.
            var deactivationDictionary = dictionary[PdfNames.Deactivation] as PdfCosDictionary;
            if (deactivationDictionary != null)
            {
                mediaDeactivation = new PdfRichMediaDeactivation(deactivationDictionary);
            }
            else
            {
                MediaDeactivation = new PdfRichMediaDeactivation();
            }
        }

        #endregion

        #region CosDictionary

        internal PdfCosDictionary CosDictionary { get { return dictionary; } set { dictionary = value; } }

        #endregion

        #region MediaActivation

        public PdfRichMediaActivation MediaActivation
        {
            get { return mediaActivation; }
            // Null also assigns null to the Activation entry; a new object's dictionary replaces
            // whatever was stored before.
            internal set
            {
                mediaActivation = value;
                dictionary[PdfNames.Activation] = mediaActivation != null ? mediaActivation.CosDictionary : null;
            }
        }

        #endregion

        #region MediaDeactivation

        public PdfRichMediaDeactivation MediaDeactivation
        {
            get { return mediaDeactivation; }
            // The Deactivation entry follows the field in the same way, null included.
            internal set
            {
                mediaDeactivation = value;
                dictionary[PdfNames.Deactivation] = mediaDeactivation != null ? mediaDeactivation.CosDictionary : null;
            }
        }

        #endregion
    }
}
