/*
 * Shared static helpers for receipt print services. PrintDocument sends already formatted bytes
 * over the transport chosen in the device settings. GetPrinterSettings copies layout and hardware
 * options from the same settings into a PrinterSettings object. Neither helper keeps state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.Print.Interfaces;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class ReceiptPrintServiceBase
    {
        /// <summary>
        /// Port codes map as 1 to USB, 3 to BLE and 2 to LAN over TCP. Any other value falls
        /// through to the WiFi call. USB, BLE and WiFi address the printer by MAC, and LAN
        /// addresses it by IP and port.
        /// </summary>
        protected static async Task PrintDocument(IEnumerable<byte> printableData, CompanyDeviceSettings settings)
        {
            var printService = Mvx.IoCProvider.Resolve<IPrintService>();

            //USB.
            if (settings.SelectedPrinterPort == 1)
            {
                await printService.UsbPrint(printableData, settings.SelectedPrinterMacAddress);
            }
            //BLE.
            else if (settings.SelectedPrinterPort == 3)
            {
                await printService.BlePrint(printableData, settings.SelectedPrinterMacAddress,
                    settings.TimeoutAfterPrint);
            }
            //LAN.
            else if (settings.SelectedPrinterPort == 2)
            {
                // Only the LAN path passes the fixed value 1000 here; the other paths pass the
                // configured TimeoutAfterPrint.
                await printService.TcpPrint(printableData, settings.SelectedPrinterIp, settings.SelectedPrinterTcpPort, 1000);
            }
            //WiFi.
            else
            {
                await printService.Print(printableData, settings.SelectedPrinterMacAddress, settings.TimeoutAfterPrint);
            }
        }

        /// <summary>
        /// NumberOfAppendedEmptyLines feeds NumberOfAppendedLines. The port, IP and MAC are not
        /// copied, because PrintDocument reads them from the settings directly.
        /// </summary>
        protected static PrinterSettings GetPrinterSettings(CompanyDeviceSettings settings)
        {
            return new PrinterSettings
            {
                SelectedPrinterType = settings.SelectedPrinterType,
                NumberOfCharsPrintedOnRow = settings.NumberOfCharsPrintedOnRow,
                NumberOfAppendedLines = settings.NumberOfAppendedEmptyLines,
                IsPrintedWithoutDiacritic = settings.IsPrintedWithoutDiacritics,
                IsPaperCut = settings.IsPaperCut,
                IsCashDrawerOpened = settings.IsCashDrawerOpened,
            };
        }
    }
}
