/*
 * Gathers printer setup helpers: fixed names stored in a printer's MAC address slot, their TCP
 * ports, ready-made PrinterInfo presets, and wiring a print manager to the printer obtained from
 * its settings. The pseudo-addresses tie these together: the presets carry them, and
 * IsPdfMacAddress and IsEkasaPrinter test for them. MacAddressToPrinterType instead picks a
 * PrinterType from address prefixes.
 */
using Velsara.Common.Extensions;
using Velsara.Common.Interfaces;
using Velsara.Print.Constants;
using Velsara.Print.Extensions;
using Velsara.Print.Managers;
using Velsara.Print.Models;
using Velsara.Print.Resources;

namespace Velsara.Print.Utils
{
    public static class PrintHelper
    {
        /// <summary>
        /// These values are names, not hardware addresses; they fill the MAC address slot of the
        /// presets below, so the selected printer can later be recognised by string comparison.
        /// </summary>
        public const string PdfPrintMacAddress = "PdfPrintMacAddress";
        public const string PdfShareMacAddress = "PdfShareMacAddress";
        public const string PdfSendEmailMacAddress = "PdfSendEmailMacAddress";
        public const string PdfAndroidApiPrintMacAddress = "PdfAndroidApiPrintMacAddress";
        public const string TcpMacAddress = "TcpMacAddress";
        public const string SmbMacAddress = "SmbMacAddress";

        public const string SystemMacAddress = "SystemMacAddress";

        /// <summary>
        /// Pseudo-addresses for the three Ekasa presets; IsEkasaPrinter checks against exactly
        /// these three.
        /// </summary>
        public const string EkasaVx675MacAddress = "EkasaVx675MacAddress";
        public const string EkasaA8MacAddress = "EkasaA8MacAddress";
        public const string EkasaN86MacAddress = "EkasaN86MacAddress";

        public const string PdfPath = "PdfPath";

        #region Default Constants

        public const int UndefinedTcpPort = 0;
        /// <summary>
        /// Port passed to TcpInfo.
        /// </summary>
        public const int DefaultTcpPort = 9100;

        /// <summary>
        /// The three Ekasa ports share one value but are kept separate, and each feeds its own
        /// preset.
        /// </summary>
        public const int EkasaVx675TcpPort = 6090;
        public const int EkasaA8TcpPort = 6090;
        public const int EkasaN86TcpPort = 6090;

        #endregion

        /// <summary>
        /// Initializes print manager according to <paramref name="printerSettings"/>
        /// </summary>
        /// <param name="printerSettings">contains info about printer</param>
        /// <param name="printManager">print manager which will be initialized</param>
        /// <param name="stringEncoder"></param>
        /// <typeparam name="TPrintManager">type of print manager</typeparam>
        /// <typeparam name="TDataContainer">type of print data container which is print manager specific</typeparam>
        /// <returns>initialized print manager</returns>
        public static TPrintManager GetPrintManager<TPrintManager, TDataContainer>(PrinterSettings printerSettings,
                                                                                   TPrintManager printManager,
                                                                                   IStringEncoder stringEncoder)
            where TPrintManager : BasePrintManager<TDataContainer>
            where TDataContainer : IPrintDataContainer
        {
            // Initializes the given manager in place and returns that same instance, typed as the
            // caller's manager type so it needs no cast.
            InitializePrintManager<TDataContainer>(printManager, printerSettings, stringEncoder);

            return printManager;
        }

        /// <summary>
        /// Initializes <paramref name="printManager"/> according to <paramref name="printerSettings"/>
        /// </summary>
        /// <param name="printManager">print manager which will be initialized</param>
        /// <param name="printerSettings">contains info about printer</param>
        /// <param name="stringEncoder"></param>
        /// <typeparam name="TDataContainer">type of print data container which is print manager specific</typeparam>
        public static void InitializePrintManager<TDataContainer>(IPrintManager<TDataContainer> printManager, PrinterSettings printerSettings, IStringEncoder stringEncoder)
            where TDataContainer : IPrintDataContainer
        {
            // Overwrites any printer the manager already has with the one obtained from the
            // settings and encoder; calling it again replaces it again.
            printManager.Printer = printerSettings.GetPrinter(stringEncoder);
        }


        /// <summary>
        /// Says if mac address is atomatically generated mac address for specific pdf printer.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns><code>true</code> if it is one of four known mac addresses</returns>
        public static bool IsPdfMacAddress(string macAddress)
        {
            // Null returns false before the extension call; only the four PDF names match, not the
            // TCP, SMB, system or Ekasa ones.
            return macAddress != null && macAddress.In(PdfPrintMacAddress, PdfShareMacAddress, PdfSendEmailMacAddress, PdfAndroidApiPrintMacAddress);
        }

        /// <summary>
        /// Predefined printer info for PDF printer
        /// </summary>
        public static PrinterInfo PdfPrinterInfo =>
            new PrinterInfo(Strings.ShowPdf,
                            PdfPrintMacAddress,
                            PrinterType.Common,
                            PrinterPort.PDF,
                            string.Empty,
                            string.Empty);

        /// <summary>
        /// Like the other expression-bodied presets, each read creates a new PrinterInfo.
        /// </summary>
        public static PrinterInfo PdfShareInfo =>
            new PrinterInfo(Strings.SharePdf,
                            PdfShareMacAddress,
                            PrinterType.Common,
                            PrinterPort.PDF,
                            string.Empty,
                            string.Empty);

        /// <summary>
        /// Same form as the other PDF presets: Common type, PDF port, two empty strings and no port
        /// argument.
        /// </summary>
        public static PrinterInfo PdfSendEmailInfo =>
            new PrinterInfo(Strings.SendEmailPdf,
                            PdfSendEmailMacAddress,
                            PrinterType.Common,
                            PrinterPort.PDF,
                            string.Empty,
                            string.Empty);

        /// <summary>
        /// Unlike the presets around it, this is a field initialized once, so every reader gets the
        /// same instance.
        /// </summary>
        public static PrinterInfo PdfAndroidApiPrintInfo = new PrinterInfo(Strings.Print,
                                                                   PdfAndroidApiPrintMacAddress,
                                                                   PrinterType.Common,
                                                                   PrinterPort.PDF,
                                                                   string.Empty,
                                                                   string.Empty);

        /// <summary>
        /// Only TcpInfo and the three Ekasa presets pass an explicit port argument.
        /// </summary>
        public static PrinterInfo TcpInfo =>
            new PrinterInfo(Strings.NetPrinter,
                            TcpMacAddress,
                            PrinterType.Common,
                            PrinterPort.TCP,
                            string.Empty,
                            string.Empty,
                            DefaultTcpPort);

        public static PrinterInfo SmbInfo =>
            new PrinterInfo(Strings.SharedPrinter,
                            SmbMacAddress,
                            PrinterType.Common,
                            PrinterPort.SMB,
                            string.Empty,
                            string.Empty);

        /// <summary>
        /// Its empty address matches none of the pseudo-addresses, and MacAddressToPrinterType maps
        /// it to Common.
        /// </summary>
        public static PrinterInfo EkasaNotSelected =>
            new PrinterInfo(Strings.PrinterNameNotSelected,
                            string.Empty,
                            PrinterType.Common,
                            PrinterPort.TCP,
                            string.Empty,
                            string.Empty);


        /// <summary>
        /// Same shape as the other two Ekasa presets: TCP port, two empty strings and its own Ekasa
        /// port constant.
        /// </summary>
        public static PrinterInfo EkasaVx675Info =>
            new PrinterInfo(Strings.PrinterNameFiscalProVx675,
                            EkasaVx675MacAddress,
                            PrinterType.Common,
                            PrinterPort.TCP,
                            string.Empty,
                            string.Empty,
                            EkasaVx675TcpPort);

        public static PrinterInfo EkasaA8Info =>
            new PrinterInfo(Strings.PrinterNameFiscalProA8,
                            EkasaA8MacAddress,
                            PrinterType.Common,
                            PrinterPort.TCP,
                            string.Empty,
                            string.Empty,
                            EkasaA8TcpPort);

        public static PrinterInfo EkasaN86Info =>
            new PrinterInfo(Strings.PrinterNameFiscalProN86,
                            EkasaN86MacAddress,
                            PrinterType.Common,
                            PrinterPort.TCP,
                            string.Empty,
                            string.Empty,
                            EkasaN86TcpPort);

        /// <summary>
        /// Maps first bytes of MAC address to PrinterType
        /// See https://en.wikipedia.org/wiki/MAC_address for more information.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns><see cref="PrinterType"/> for printer with defined MAC address</returns>
        public static PrinterType MacAddressToPrinterType(string macAddress)
        {
            // Common is the result for null, empty or unmatched addresses.
            var type = PrinterType.Common;

            if (!string.IsNullOrEmpty(macAddress))
            {
                // The four-byte prefix must be tested before the three-byte prefix it begins with;
                // otherwise those addresses would fall into the next branch. An address starting
                // 8C:DE:52:DA gives Common, while any other address starting 8C:DE:52 gets the
                // next branch's type.
                if (macAddress.StartsWith("8C:DE:52:DA"))
                {
                    type = PrinterType.Common;
                }
                else if (macAddress.StartsWith("00:12:F3") ||
                         macAddress.StartsWith("8C:DE:52") ||
                         macAddress.StartsWith("00:11:62"))
                {
                    // Any of the three three-byte prefixes selects this type.
                    type = PrinterType.StarMicronics;
                }
                else if (macAddress.StartsWith("00:11:22:33:44:55"))
                {
                    // Matches a full six-byte value rather than a shorter prefix, so only
                    // addresses beginning with that exact value select this type.
                    type = PrinterType.SunmiTerminal;
                }
                else if (macAddress.StartsWith("00:06:66"))
                {
                    type = PrinterType.Intermec;
                }
            }

            return type;
        }

        /// <summary>
        /// Says if specified printer mac address is integrated ekasa printer, fiscalpro
        /// </summary>
        /// <param name="printerMacAddress"></param>
        /// <returns><code>true</code> if one of mac addresses</returns>
        public static bool IsEkasaPrinter(string printerMacAddress)
            => printerMacAddress.In(EkasaVx675MacAddress, EkasaA8MacAddress, EkasaN86MacAddress);
    }
}
