/*
 * Holds one printer's identity and connection details and builds a display name from port, name
 * and optional order number; unmarked properties stay visible in a property grid.
 */
using System.ComponentModel;
using Velsara.Print.Constants;


namespace Velsara.Print.Models
{
      /// <summary>
      /// A detected or configured printer; properties hidden with Browsable(false) stay out of the
      /// property grid.
      /// </summary>
      public class PrinterInfo
      {
            public string PrinterName { get; set; }

            [Browsable(false)]
            public string MacAddress { get; set; }

            [Browsable(false)]
            public PrinterType PrinterType { get; set; }

            [DisplayName(@"Typ portu")]
            public PrinterPort PrinterPort { get; set; }

            [Browsable(false)]
            public string ModelName { get; set; }

            [Browsable(false)]
            public string UsbSerialNumber { get; set; }

            /// <summary>
            /// FullName has no setter and is recomputed on every read, so it follows later changes
            /// to port, name or order number.
            /// </summary>
            [DisplayName(@"Tiskárna")]
            [Category(@"Popis")]
            [Description(@"Úplný název a parametry vybrané tiskárny")]
            public string FullName
            {
                  get
                  {
                        // The order number is appended in parentheses only when set, e.g. "Usb:
                        // Printer (2)".
                        string orderPrint = this.OrderNumber.HasValue ? string.Format(" ({0})", this.OrderNumber) : string.Empty;
                        // Neither constructor sets OrderNumber, so a newly built printer shows no
                        // suffix until a caller assigns one.
                        var result = $"{this.PrinterPort}: {this.PrinterName}{orderPrint}";

                        return result;
                  }
            }

            public int? OrderNumber { get; set; }

            public int TcpPortNumber { get; set; }

            /// <summary>
            /// Leaves the strings and OrderNumber null; interpolation renders a null PrinterName as
            /// empty text.
            /// </summary>
            public PrinterInfo()
            {
            }

            /// <summary>
            /// Omitting tcpPortNumber leaves TcpPortNumber at 0, the same value the parameterless
            /// constructor gives.
            /// </summary>
            public PrinterInfo(string printerName, string macAddress, PrinterType printerType, PrinterPort printerPort, string modelName, string usbSerialNumber, int tcpPortNumber = 0)
            {
                  this.PrinterType = printerType;
                  this.PrinterName = printerName;
                  this.MacAddress = macAddress;
                  this.ModelName = modelName;
                  this.UsbSerialNumber = usbSerialNumber;
                  this.PrinterPort = printerPort;
                  this.TcpPortNumber = tcpPortNumber;
            }
      }
}
