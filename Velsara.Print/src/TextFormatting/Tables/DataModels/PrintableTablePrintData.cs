/*
 * Carries a rendered table in two parallel forms, the plain text and the printer byte stream, each
 * holding the same rows.
 */
using System.Collections.Generic;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    public class PrintableTablePrintData
    {
        public string Data { get; set; }
        public IEnumerable<byte> RawData { get; set; }

        public PrintableTablePrintData(string data, IEnumerable<byte> rawData)
        {
            Data = data;
            RawData = rawData;
        }
    }
}
