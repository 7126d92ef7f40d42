using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Hardware.Usb;
using Android.Net;
using Java.IO;
using Jcifs.Smb;
using Velsara.DependencyInjection;
using Velsara.Print.Constants;
using Velsara.Print.Extensions;
using Velsara.Print.Interfaces;
using Velsara.Print.Models;
using Velsara.Print.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Print.Droid.Utils;

namespace Velsara.Print.Droid.Services
{
    /// <summary>
    /// Service which provides printing functionality on Android devices.
    /// </summary>
    [StwDi.Transient]
    public class DroidPrintService : IPrintService
    {
        #region Properties

        static readonly Java.Util.UUID SerialPortProfileUuid = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// Rebuilt from the USB manager on every read and only lists devices that both have
        /// permission and can print; empty when the service is unavailable.
        /// </summary>
        static List<UsbDevice> UsbPrinters
        {
            get
            {
                var usbPrinters = new List<UsbDevice>();

                if (Application.Context.GetSystemService(Context.UsbService) is UsbManager usbManager)
                {
                    usbPrinters = usbManager.DeviceList.Values
                      .Where(i => usbManager.HasPermission(i) && DroidPrintHelper.CanDevicePrint(i)).ToList();
                }

                return usbPrinters;
            }
        }

        /// <summary>
        /// Gets a list of connected usb devices
        /// </summary>
        public static List<PrinterInfo> UsbPrinterInfos => UsbPrinters.Select(DroidPrintHelper.GetUsbPrinterInfo).ToList();

        #endregion Properties

        #region Public methods

        #region Print

        #region Jcifs

        /// <summary>
        /// Allows to print Smb printer (with shared printer enabled) from a tablet/mobile.
        /// </summary>
        /// <param name="printableDocument">A sequence of bytes that represent document to print.</param>
        /// <param name="domain">A domain.</param>
        /// <param name="user">A user.</param>
        /// <param name="password">A password.</param>
        /// <param name="server">A server name - a computer name or an IP address.</param>
        /// <param name="share">A shared printer name.</param>
        /// <param name="appName">Application name from where the printing is performed.</param>
        public async Task SharedPrint(byte[] printableDocument, string domain, string user, string password, string server, string share, string appName)
        {
            // Builds the userinfo part of an smb URL: domain;user:password@. Each part is
            // URL-encoded so reserved characters in credentials do not break the URL.
            if (!string.IsNullOrEmpty(domain))
            {
                domain = $"{System.Net.WebUtility.UrlEncode(domain)};";
            }

            if (!string.IsNullOrEmpty(user))
            {
                user = $"{System.Net.WebUtility.UrlEncode(user)}@";
            }

            if (!string.IsNullOrEmpty(password))
            {
                // With a password the '@' moves after the password, for example "dom;" + "jan" +
                // ":pw@" + "server/share".
                if (!string.IsNullOrEmpty(user))
                {
                    user = user.TrimEnd('@');
                }

                password = $":{System.Net.WebUtility.UrlEncode(password)}@";
            }

            var sharedFolder = new SmbFile($"smb://{domain}{user}{password}{server}/{share}");

            // The SMB print call blocks on the network, so it runs on a pool thread.
            await Task.Run(() =>
            {
                using (var stream = new MemoryStream(printableDocument))
                {
                    sharedFolder.Print(stream, string.Format(Resources.Strings.PrintFromApplication, appName));
                }
            });

        }

        #endregion

        #region Android

        public void AndroidApiPrint(string pdfPath, Type printActivity)
        {
            // The print framework used by the print activity exists from API 19, so older versions
            // throw.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
            {
                var intent = new Intent(Application.Context, printActivity);
                intent.PutExtra("PdfPath", pdfPath);
                // NewTask is needed because the activity is started from the application context,
                // not an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
            else
            {
                throw new Exception(Resources.Strings.PdfPrintNotSupported);
            }
        }

        #endregion Android

        #region Bluetooth

        /// <summary>
        /// Prints a sequence of bytes by using Bluetooth.
        /// </summary>
        /// <param name="printableDocument">A sequence of bytes.</param>
        /// <param name="printerAddress">Printer mac address.</param>
        /// <param name="timeoutAfterPrint">Minimum timeout(ms) between printing and closing the port</param>
        public async Task Print(IEnumerable<byte> printableDocument, string printerAddress, int timeoutAfterPrint)
        {
            var adapter = BluetoothAdapter.DefaultAdapter;

            if (adapter == null)
            {
                throw new Exception(Resources.Strings.BluetoothAdapterNotFound);
            }

            if (!adapter.IsEnabled)
            {
                throw new Exception(Resources.Strings.BluetoothNotEnabled);
            }

            // Only already-bonded devices are searched; the address must match exactly, including
            // letter case.
            var device = adapter.BondedDevices.FirstOrDefault(i => i.Address == printerAddress);

            if (device == null)
            {
                throw new Exception(Resources.Strings.SelectedBluetoothDeviceNotFound);
            }

            BluetoothSocket blueToothSocket = null;

            try
            {
                // Uses the Serial Port Profile UUID for the RFCOMM channel; on an IOException one
                // more connection attempt is made before failing.
                blueToothSocket = device.CreateRfcommSocketToServiceRecord(SerialPortProfileUuid);
                await blueToothSocket.ConnectAsync();
            }
            catch (Java.IO.IOException)
            {
                blueToothSocket?.Close();
                try
                {
                    var method = device.GetType().GetMethod("CreateRfcommSocketToServiceRecord");
                    blueToothSocket = (BluetoothSocket)method.Invoke(device, new object[] { SerialPortProfileUuid });

                    await blueToothSocket.ConnectAsync();
                }
                catch (System.Exception ex)
                {
                    blueToothSocket?.Close();
                    throw new Exception(Resources.Strings.CannotLinkToPrintDevice, ex);
                }
            }

            try
            {
                if (!blueToothSocket.IsConnected)
                {
                    throw new Exception(Resources.Strings.BluetoothDeviceNotConnected);
                }

                var inReader = new BufferedReader(new InputStreamReader(blueToothSocket.InputStream));
                var outReader = new BufferedWriter(new OutputStreamWriter(blueToothSocket.OutputStream));
                var printData = printableDocument.ToArray();

                // Pauses half a second after connecting before sending; the thread is blocked during
                // the pause.
                System.Threading.Thread.Sleep(500);
                await blueToothSocket.OutputStream.WriteAsync(printData, 0, printData.Length);
                await outReader.FlushAsync();
                // Keeps the socket open for timeoutAfterPrint ms so the printer can receive the data
                // before the port closes.
                System.Threading.Thread.Sleep(timeoutAfterPrint);
                inReader.Ready();
                inReader.Skip(0);
                inReader.Close();
                blueToothSocket.Close();
                outReader.Close();
            }
            finally
            {
                blueToothSocket.Close();
            }
        }

        #endregion

        #region USB

        /// <summary>
        /// Prints a sequence of bytes by using USB.
        /// </summary>
        /// <param name="printableDocument">A sequence of bytes.</param>
        /// <param name="printerAddress">Printer mac address (<see cref="DroidPrintHelper.GetUsbPrinterInfo"/>).</param>
        public async Task UsbPrint(IEnumerable<byte> printableDocument, string printerAddress)
        {
            var usbManager = Application.Context.GetSystemService(Context.UsbService) as UsbManager;

            // The address must be the vendor:product string produced by GetUsbPrinterInfo, and the
            // first matching printer wins.
            var usbPrinter = UsbPrinters.FirstOrDefault(i => DroidPrintHelper.GetUsbPrinterInfo(i).MacAddress == printerAddress);

            if (usbPrinter == null) throw new Exception(Resources.Strings.UsbPrinterNotConnected);

            if (usbManager != null)
            {
                int printerInterface = -1;
                int otherUsbInterface = -1;

                // Same interface preference as CanDevicePrint: a printer-class interface wins,
                // otherwise the last vendor-specific one.
                for (int i = 0; i < usbPrinter.InterfaceCount; i++)
                {
                    using var interfaces = usbPrinter.GetInterface(i);

                    if (interfaces.InterfaceClass == UsbClass.Printer)
                    {
                        printerInterface = i;
                        break;
                    }
                    if ((int)interfaces.InterfaceClass == 255) //VendorSpec
                    {
                        otherUsbInterface = i;
                    }
                }

                printerInterface = printerInterface > -1 ? printerInterface : otherUsbInterface;

                if (printerInterface > -1)
                {
                    using var usbInterface = usbPrinter.GetInterface(printerInterface);
                    var usbDeviceConn = usbManager.OpenDevice(usbPrinter);
                    // Passing true forces the claim, detaching any kernel driver bound to the
                    // interface.
                    usbDeviceConn.ClaimInterface(usbInterface, true);

                    var byteData = printableDocument.ToArray();

                    // Each output endpoint is tried in order with a 3000 ms timeout; the first transfer
                    // that moves any bytes ends the method.
                    for (int i = 0; i < usbInterface.EndpointCount; i++)
                    {
                        using (var usbEndpoint = usbInterface.GetEndpoint(i)) //bulk transfer endpoint
                        {
                            if (usbEndpoint.Direction == UsbAddressing.Out && await usbDeviceConn.BulkTransferAsync(usbEndpoint, byteData, byteData.Length, 3000) > 0)
                            {
                                usbDeviceConn.ReleaseInterface(usbInterface);
                                usbDeviceConn.Close();
                                return;
                            }
                        }
                    }
                    // Only reached when no endpoint accepted data, so nothing was printed.
                    usbDeviceConn.ReleaseInterface(usbInterface);
                    usbDeviceConn.Close();
                    throw new Exception(Resources.Strings.CannotLinkToPrintDevice);
                }
            }
        }

        #endregion USB

        #region System printing

        /// <summary>
        /// Not supported on Droid devices (printing to Print Sharing system tray).
        /// </summary>
        /// <param name="printableDocument">N/A</param>
        /// <param name="printerAddress">N/A</param>
        /// <param name="appName">N/A</param>
        public Task SystemParagonPrint(IEnumerable<byte> printableDocument, string printerAddress, string appName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported on Droid devices (printing to Print Sharing system tray).
        /// </summary>
        /// <param name="printerAddress">N/A</param>
        /// <param name="filePath">N/A</param>
        /// <param name="appName">N/A</param>
        public Task SystemFilePrint(string printerAddress, string filePath, string appName)
        {
            throw new NotImplementedException();
        }

        #endregion System printing

        #region Ble (not supported)

        public Task BlePrint(IEnumerable<byte> printableDocument, string printerId, int timeoutAfterPrint)
        {
            throw new NotImplementedException();
        }

        #endregion Ble

        #endregion Print

        #region Search

        #region Ble (not supported)

        public Task<IEnumerable<PrinterInfo>> SearchBlePrinters()
        {
            return Task.FromResult(Enumerable.Empty<PrinterInfo>());
        }

        #endregion Ble

        #region Bluetooth

        /// <summary>
        /// Not supported on Droid devices (Search for Bluetooth printers).
        /// </summary>
        public Task<IEnumerable<PrinterInfo>> SearchBluetoothPrinters()
        {
            throw new NotImplementedException();
        }

        #endregion Bluetooth

        #region System

        /// <summary>
        /// Not supported on Droid devices (Search for System printers).
        /// </summary>
        public Task<IEnumerable<PrinterInfo>> SearchSystemPrinters()
        {
            throw new NotImplementedException();
        }

        #endregion System

        /// <summary>
        /// Search previously paired bluetooth devices and connected USB devices 
        ///   (Tcp and Jcifs are provided in any case).
        /// </summary>
        /// <param name="includePdfPrint">Specifies whether to include services for Pdf printing</param>
        /// <param name="includeBluetoothAndUSBPrinters">Specifies whether to include Bluetooth and Usb printers, with the permission of the location requested due to access to Bluetooth, you can set to false to skip the search</param>
        /// <returns>List of found devices (<see cref="Models.PrinterInfo"/>).</returns>
        public IEnumerable<PrinterInfo> SearchPrinters(bool includePdfPrint = false, bool includeBluetoothAndUSBPrinters = true)
        {
            List<PrinterInfo> printers = new List<PrinterInfo>();

            try
            {
                if (includeBluetoothAndUSBPrinters)
                {

                    // A missing or disabled adapter just leaves out Bluetooth printers instead of
                    // failing.
                    if (BluetoothAdapter.DefaultAdapter is BluetoothAdapter adapter && adapter.IsEnabled)
                    {
                        foreach (var device in adapter.BondedDevices)
                        {
                            // The printer type is derived from the Bluetooth address.
                            var type = PrintHelper.MacAddressToPrinterType(device.Address);
                            var info = new PrinterInfo(device.Name, device.Address, type, PrinterPort.BT, null, null);

                            printers.Add(info);
                        }
                    }

                    if (UsbPrinterInfos is not null)
                        printers.AddRange(UsbPrinterInfos);
                }
            }
            catch (Java.Lang.SecurityException)
            { }

            if (includePdfPrint)
            {
                printers.Add(PrintHelper.PdfPrinterInfo);
                printers.Add(PrintHelper.PdfShareInfo);

                // The system print option is only offered on API 19 and above, matching
                // AndroidApiPrint.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    printers.Add(PrintHelper.PdfAndroidApiPrintInfo);
                }
            }

            // TCP and SMB entries are always added because they need no discovery.
            printers.Add(PrintHelper.TcpInfo);
            printers.Add(PrintHelper.SmbInfo);

            // Order numbers are filled after every entry is added, so they cover the whole list.
            printers.FillPrinterOrders();

            return printers;
        }

        #endregion Search

        #region Tcp

        /// <summary>
        /// Prints a sequence of bytes by using LAN (TCP).
        /// </summary>
        /// <param name="printableDocument">A sequence of bytes.</param>
        /// <param name="ipAddress">The IP address of the printer.</param>
        /// <param name="tcpPort">The port of the printer.</param>
        /// <param name="timeoutAfterPrint">Minimum timeout(ms) between printing and closing the port</param>
        public async Task TcpPrint(IEnumerable<byte> printableDocument, string ipAddress, int tcpPort, int timeoutAfterPrint = 1000)
        {
            // A host name is rejected; only a literal IP address is accepted.
            if (!IPAddress.TryParse(ipAddress, out IPAddress? ip))
            {
                throw new Exception(string.Format(Resources.Strings.WrongFormatOfPrinterIp, ipAddress));
            }

            using var tcpClient = new TcpClient();

            try
            {
                await tcpClient.ConnectAsync(ip, tcpPort);

                using (NetworkStream ns = tcpClient.GetStream())
                {
                    var document = printableDocument.ToArray();
                    ns.Write(document, 0, document.Length);
                    ns.Close();
                }

                tcpClient.Close();
            }
            catch (System.Exception)
            {
                throw new Exception(Resources.Strings.CannotLinkToPrintDevice);
            }
        }

        #endregion Tcp

        #endregion Public methods


    }
}
