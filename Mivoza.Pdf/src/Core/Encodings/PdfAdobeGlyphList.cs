/*
 * Holds a static map from glyph name strings to characters and exposes it inside the assembly
 * through a read-only property.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Collections.Generic;

namespace Mivoza.Pdf.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// The getter returns this same instance to every caller, so any entry changed through it
        /// is seen by all.
        /// </summary>
        private static Dictionary<String, Char> glyphMap;

        /// <summary>
        /// The glyph name to character map.
        /// </summary>
        internal static Dictionary<String, Char> GlyphMap
        {
            get { return glyphMap; }
        }
    }
}
