/*
 * Text search option flags; CaseInsensitiveSearch is 0, so it only means the CaseSensitiveSearch
 * bit is unset.
 */
using System;

namespace Mivoza.Pdf.Content
{
    [Flags]
    public enum PdfTextSearchOptions
    {
        CaseInsensitiveSearch,
        CaseSensitiveSearch = 1,
        WholeWordSearch = 2,
        RegExSearch = 4,
        IgnoreNewLineSpace = 8
    }
}
