/*
 * Declares the operations a print backend provides: sending document bytes to a printer address,
 * over USB, TCP or BLE, or to a network share with credentials; printing a file through the system
 * or an Android activity; and searching for BLE, Bluetooth and system printers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velsara.Print.Models;

namespace Velsara.Print.Interfaces
{
    public interface IPrintService
    {
        /// <summary>
        /// Print, TcpPrint and BlePrint all take timeoutAfterPrint, which defaults to 1000.
        /// </summary>
        Task Print(IEnumerable<byte> printableDocument, string printerAddress, int timeoutAfterPrint = 1000);
        Task UsbPrint(IEnumerable<byte> printableDocument, string printerAddress);
        Task SystemFilePrint(string printerAddress, string filePath, string appName);
        Task TcpPrint(IEnumerable<byte> printableDocument, string ipAddress, int tcpPort, int timeoutAfterPrint = 1000);
        /// <summary>
        /// Unlike the other byte senders, this one takes a byte array rather than a sequence.
        /// </summary>
        Task SharedPrint(byte[] printableDocument, string domain, string user, string password, string server, string share, string appName);

        void AndroidApiPrint(string pdfPath, System.Type printActivity);

        Task BlePrint(IEnumerable<byte> printableDocument, string printerId, int timeoutAfterPrint = 1000);
        Task<IEnumerable<PrinterInfo>> SearchBlePrinters();
        Task<IEnumerable<PrinterInfo>> SearchBluetoothPrinters();
        Task<IEnumerable<PrinterInfo>> SearchSystemPrinters();
        /// <summary>
        /// The only synchronous search; by default it leaves PDF output out and includes Bluetooth
        /// printers.
        /// </summary>
        IEnumerable<PrinterInfo> SearchPrinters(bool includePdfPrint = false, bool includeBluetoothPrint = true);
    }
}
