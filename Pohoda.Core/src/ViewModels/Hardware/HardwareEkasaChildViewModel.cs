/*
 * Lets the user pick an Ekasa receipt printer and stores the choice in the parent's device
 * settings. LoadPrintViewModelData builds the printer list, which is empty unless the locale is
 * Slovak. It then selects the entry matching the stored name and MAC address, but only once the
 * base class has set IsDataLoaded. Setting SelectedPrinter writes the name and MAC into the
 * settings, or clears them for null. It also shows the TCP/IP and port section for printers with a
 * nonzero port and seeds the stored port while it is still zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Velsara.Print.Extensions;
using Velsara.Print.Models;
using Velsara.Print.Utils;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Hardware
{
    public class HardwareEkasaChildViewModel : HardwareChildViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Collection of available printers for Ekasa
        /// </summary>
        public ObservableCollection<PrinterInfo> PrinterList
        {
            get => printerList;
            set
            {
                // Reference comparison; assigning the same collection instance raises no
                // notification.
                if (printerList == value)
                {
                    return;
                }

                printerList = value;

                RaisePropertyChanged(nameof(PrinterList));
            }
        }

        /// <summary>
        /// Selected printer in <see cref="PrinterList"/>
        /// </summary>
        public PrinterInfo SelectedPrinter
        {
            get => selectedPrinter;
            set
            {
                if (selectedPrinter == value)
                {
                    return;
                }

                // Name and MAC address together identify the printer when FindAndSetPrinter
                // matches it on a later load; a null selection clears both.
                if (value != null)
                {
                    DeviceSettings.SelectedEkasaPrinterName = value.PrinterName;
                    DeviceSettings.SelectedEkasaPrinterMacAddress = value.MacAddress;

                    UpdatePrintPropertiesWhenSelectedPrinterChanged(value);
                }
                else
                {
                    DeviceSettings.SelectedEkasaPrinterName = null;
                    DeviceSettings.SelectedEkasaPrinterMacAddress = null;

                    UpdatePrintPropertiesWhenSelectedPrinterChanged(null);
                }

                selectedPrinter = value;

                RaisePropertyChanged(nameof(SelectedPrinter));
            }
        }

        /// <summary>
        /// Switch value to open TCP IP and Port screen
        /// </summary>
        public bool IsPrintTcpIpAndPortVisible
        {
            get => isPrintTcpIpAndPortVisible;
            set
            {
                if (isPrintTcpIpAndPortVisible == value)
                {
                    return;
                }

                isPrintTcpIpAndPortVisible = value;

                RaisePropertyChanged(nameof(IsPrintTcpIpAndPortVisible));
            }
        }

        /// <summary>
        /// Getter and setter for flag to determine, whether or not to print Ekasa receipt automatically after Pohoda document save
        /// </summary>
        public bool IsAutomaticEkasaPrintAllowed
        {
            // Reads false while DeviceSettings is null; the setter has no such guard.
            get => DeviceSettings?.IsAutomaticEkasaPrintAllowed ?? false;
            set
            {
                DeviceSettings.IsAutomaticEkasaPrintAllowed = value;
                RaisePropertyChanged(() => IsAutomaticEkasaPrintAllowed);
                // The label is computed from this flag, so it needs its own notification.
                RaisePropertyChanged(() => IsAutomaticEkasaPrintAllowedSwitchText);
            }
        }

        /// <summary>
        /// Text for the automatic print switch on Ekasa
        /// </summary>
        public string IsAutomaticEkasaPrintAllowedSwitchText => IsAutomaticEkasaPrintAllowed
            ? SharedStrings.AutomaticPrintActivated
            : SharedStrings.AutomaticPrintDeactivated;
        #endregion

        #region Public Methods

        public void LoadPrintViewModelData()
        {
            // A new collection instance on every call, so the PrinterList setter always raises its
            // change.
            PrinterList = new ObservableCollection<PrinterInfo>(GetPrinterList());

            DetermineSelectedPrinter();
        }

        #endregion

        #region Private Methods


        private void DetermineSelectedPrinter()
        {
            // Before the parent data has arrived, the selection is left unchanged.
            if (!IsDataLoaded || PrinterList == null)
            {
                return;
            }

            // When the settings hold no name but a printer is already selected, that printer's
            // name and MAC are looked up in the new list; otherwise the stored pair is used.
            if (SelectedPrinter != null && DeviceSettings.SelectedEkasaPrinterName == null)
            {
                FindAndSetPrinter(SelectedPrinter.PrinterName, SelectedPrinter.MacAddress);
            }
            else
            {
                FindAndSetPrinter(DeviceSettings.SelectedEkasaPrinterName, DeviceSettings.SelectedEkasaPrinterMacAddress);
            }
        }

        private void FindAndSetPrinter(string printerName, string printerMacAddress)
        {
            if (PrinterList == null)
            {
                return;
            }

            // Both name and MAC must match. Without a match the selection becomes null, which
            // through the setter also clears the stored name and MAC.
            SelectedPrinter = PrinterList.FirstOrDefault(p => p.PrinterName == printerName && p.MacAddress == printerMacAddress);
        }

        private IEnumerable<PrinterInfo> GetPrinterList()
        {
            // For any other locale the list is empty, so no printer can be matched or selected.
            if (!ApplicationLocale.IsSlovak)
            {
                return Enumerable.Empty<PrinterInfo>();
            }

            var list = new List<PrinterInfo>
            {
                PrintHelper.EkasaNotSelected,
                PrintHelper.EkasaN86Info,
                PrintHelper.EkasaA8Info,
                PrintHelper.EkasaVx675Info
            };

            list.FillPrinterOrders();

            return list;
        }

        private void UpdatePrintPropertiesWhenSelectedPrinterChanged(PrinterInfo printerInfo)
        {
            if (printerInfo != null)
            {
                // A printer with port 0 has no TCP connection, so the TCP/IP and port section
                // stays hidden for it.
                IsPrintTcpIpAndPortVisible = printerInfo.TcpPortNumber != 0;

                // Only an unset port is seeded. For example, stored 0 with a printer port of 1234
                // stores 1234, while a stored 5000 stays 5000, even when another printer is
                // chosen.
                if (DeviceSettings.SelectedEkasaPrinterTcpPort == 0)
                {
                    DeviceSettings.SelectedEkasaPrinterTcpPort = printerInfo.TcpPortNumber;

                    //dolezite, inak bude zasle zly port pri prvom tlaceni
                }
            }
            else
            {
                IsPrintTcpIpAndPortVisible = false;
            }
        }
        #endregion

        #region Private Fields

        private ObservableCollection<PrinterInfo> printerList;
        private PrinterInfo selectedPrinter;
        private bool isPrintTcpIpAndPortVisible;
        #endregion
    }
}
