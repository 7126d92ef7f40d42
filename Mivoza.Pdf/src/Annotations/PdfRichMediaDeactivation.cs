using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// When a rich media annotation is deactivated (its /Deactivation dictionary).
    /// </summary>
    public class PdfRichMediaDeactivation
    {
        private static readonly string[] conditions = { "/XD", "/PC", "/PI" };

        private readonly PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance with the default condition.
        /// </summary>
        public PdfRichMediaDeactivation()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.GetMatchingName("/RichMediaDeactivation");
            dictionary[PdfNames.Condition] = PdfNames.GetMatchingName("/XD");
        }

        internal PdfRichMediaDeactivation(PdfCosDictionary dictionary)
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
        public PdfRichMediaDeactivationCondition DeactivationCondition
        {
            get
            {
                int index = Array.IndexOf(conditions, dictionary.GetStringValue("/Condition", conditions[0]));
                return (PdfRichMediaDeactivationCondition)Math.Max(0, index);
            }
            set
            {
                dictionary[PdfNames.Condition] = PdfNames.GetMatchingName(conditions[(int)value]);
            }
        }
    }
}
