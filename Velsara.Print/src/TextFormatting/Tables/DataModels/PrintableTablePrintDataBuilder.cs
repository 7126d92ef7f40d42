/*
 * Accumulates the table's text and bytes side by side while rows are rendered; both buffers start
 * empty and are filled in step.
 */
using System.Collections.Generic;
using System.Text;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    public class PrintableTablePrintDataBuilder
    {
        public StringBuilder StringDataBuilder { get; set; }
        public List<byte> RawDataBuilder { get; set; }

        public PrintableTablePrintDataBuilder()
        {
            StringDataBuilder = new StringBuilder();
            RawDataBuilder = new List<byte>();
        }
    }
}
