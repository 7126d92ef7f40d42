using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// When a rich media annotation is activated (its /Activation dictionary).
    /// </summary>
    public class PdfRichMediaActivation
    {
        private static readonly string[] conditions = { "/XA", "/PO", "/PV" };

        private readonly PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance with the default condition.
        /// </summary>
        public PdfRichMediaActivation()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.GetMatchingName("/RichMediaActivation");
            dictionary[PdfNames.Condition] = PdfNames.GetMatchingName("/XA");
        }

        internal PdfRichMediaActivation(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the condition; an unknown name reads as the first condition.
        /// </summary>
        public PdfRichMediaActivationCondition ActivationCondition
        {
            get
            {
                int index = Array.IndexOf(conditions, dictionary.GetStringValue("/Condition", conditions[0]));
                return (PdfRichMediaActivationCondition)Math.Max(0, index);
            }
            set
            {
                dictionary[PdfNames.Condition] = PdfNames.GetMatchingName(conditions[(int)value]);
            }
        }
    }
}
