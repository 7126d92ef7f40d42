/*
 * Wraps a rich media parameters dictionary and exposes its FlashVars string as Variables. The
 * public constructor fills in Type, a Background binding and an empty FlashVars.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaParameters
    {
        #region Internal

        private PdfCosDictionary dictionary;

        #endregion

        #region PdfRichMediaParameters()

        public PdfRichMediaParameters()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaParams;
            dictionary[PdfNames.Binding] = PdfNames.Background;
            dictionary[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region CosDictionary

        internal PdfCosDictionary CosDictionary { get { return dictionary; } set { dictionary = value; } }

        #endregion

        #region Variables

        public String Variables
        {
            // Falls back to an empty string when FlashVars is missing. The setter stores null as
            // an empty string.
            get { return dictionary.GetStringValue("/FlashVars", ""); }
            set { dictionary[PdfNames.FlashVars] = new PdfCosString(value ?? ""); }
        }

        #endregion
    }
}
