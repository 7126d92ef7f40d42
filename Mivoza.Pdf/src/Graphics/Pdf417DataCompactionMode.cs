/*
 * PDF417 data compaction modes; Text is 0, the default value.
 */
using System;

namespace Mivoza.Pdf.Graphics
{
    public enum Pdf417DataCompactionMode
    {
        Text,
        Numeric,
        Byte
    }
}
