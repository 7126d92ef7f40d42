using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Wraps a rich media parameters dictionary; a new one binds in the background with empty
    /// FlashVars.
    /// </summary>
    public class PdfRichMediaParameters
    {
        #region Internal

        private PdfCosDictionary optionsMap;

        #endregion

        #region PdfRichMediaParameters()

        public PdfRichMediaParameters()
        {
            optionsMap = new PdfCosDictionaryContainer();
            optionsMap[PdfNames.Type] = PdfNames.RichMediaParams;
            optionsMap[PdfNames.Binding] = PdfNames.Background;
            optionsMap[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary optionsMap)
        {
            this.optionsMap = optionsMap;
        }

        #endregion

        #region CosDictionary

        internal PdfCosDictionary CosDictionary { get { return optionsMap; } set { optionsMap = value; } }

        #endregion

        #region Variables

        public String Variables
        {
            // A missing FlashVars entry reads as an empty string.
            get { return optionsMap.GenerateStore("/FlashVars", ""); }
            // A null value is stored as an empty string, so the key is never removed.
            set { optionsMap[PdfNames.FlashVars] = new PdfCosString(value ?? ""); }
        }

        #endregion
    }
}
