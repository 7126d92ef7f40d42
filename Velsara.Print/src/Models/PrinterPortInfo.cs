/*
 * Turns a PrinterPort enum value into a record of its numeric id, its member name and a port name.
 */
using Velsara.Print.Constants;


namespace Velsara.Print.Models
{
      public class PrinterPortInfo
      {
            public int PrinterPortId { get; set; }

            public string PrinterPortShortcut { get; set; }

            public string PrinterPortName { get; set; }

            public PrinterPortInfo(PrinterPort printerPort)
            {
                  // The cast keeps the enum's underlying number, and ToString gives the member
                  // name; a value with no defined member yields its number as text.
                  this.PrinterPortId = (int)printerPort;
                  this.PrinterPortShortcut = printerPort.ToString();
                  this.PrinterPortName = this.GetPrinterPortName(printerPort);
            }

            private string GetPrinterPortName(PrinterPort printerPort)
            {
                  var result = string.Empty;

                  return result;
            }
      }
}
