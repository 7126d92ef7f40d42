/*
 * Pairs a PrinterType with a display name taken from the Strings resources, and offers the fixed
 * list of protocols offered for network printers.
 */
using System.Collections.Generic;
using Velsara.Print.Constants;
using Velsara.Print.Resources;


namespace Velsara.Print.Models
{
      public class PrintProtocolInfo
      {
            public PrinterType PrinterType { get; set; }

            public string PrintProtocolName { get; set; }

            public PrintProtocolInfo(PrinterType printerType, string printProtocolName)
            {
                  this.PrinterType = printerType;
                  PrintProtocolName = printProtocolName;
            }

            public static IEnumerable<PrintProtocolInfo> GetNetworkPrinterProtocolInfos()
            {
                  // Builds a new list on every call with two entries, PrinterType.Common and
                  // PrinterType.StarMicronics, so callers may modify it freely.
                  var result = new List<PrintProtocolInfo>()
                               {
                                     new PrintProtocolInfo(PrinterType.Common, Strings.EscPosProtocol), 
                                     new PrintProtocolInfo(PrinterType.StarMicronics, Strings.StarMicronicsProtocol)
                               };

                  return result;
            }
      }
}
