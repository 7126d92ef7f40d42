/*
 * Wraps a PDF group dictionary: one constructor builds a new dictionary typed as a group, another
 * adopts an existing one, and the factory picks the subclass for a dictionary read in.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents PDF specific group XObject.
	/// </summary>
    public class PdfGroupXObject
    {
        protected PdfCosDictionary cosGroup;

        internal PdfGroupXObject()
        {
            this.cosGroup = new PdfCosDictionaryContainer();
            cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        /// <summary>
        /// Adopts the given dictionary as is, without adding or checking its /Type entry.
        /// </summary>
        internal PdfGroupXObject(PdfCosDictionary cosDictionary)
        {
            this.cosGroup = cosDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return this.cosGroup; }
        }

        internal static PdfGroupXObject CreateFromCosDictionary(PdfCosDictionary cosDictionary)
        {
            PdfGroupXObject group = null;
            // An /S value of "/Transparency" yields a PdfTransparencyGroup, which also reads its
            // /CS color space; a missing /S defaults to "" and yields the base class.
            if (cosDictionary.GetKeyValueAsString(PdfNames.S, "") == "/Transparency")
            {
                group = new PdfTransparencyGroup(cosDictionary);
            }
            else
            {
                group = new PdfGroupXObject(cosDictionary);
            }
            return group;
        }
    }
}
