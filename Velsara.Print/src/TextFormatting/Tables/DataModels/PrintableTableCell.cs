/*
 * Holds one cell's text, plus optional raw bytes that are printed in its place.
 */
using System.Collections.Generic;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    public class PrintableTableCell
    {
        public string Data { get; set; }
        public IEnumerable<byte> RawData { get; set; }
    }
}
