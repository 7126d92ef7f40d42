/*
 * Backs the printer part of a hardware settings screen. LoadPrintViewModelData searches for
 * printers and builds the printer, characters-per-row and network protocol lists. It then picks
 * the entries that match the values already held in DeviceSettings. The selection setters write
 * straight back into DeviceSettings, and the printer setter also switches the TCP-only fields on
 * or off. The four print switches read and write DeviceSettings directly and re-raise their
 * caption text. While subscribed, USB attach and detach messages rerun the search and reselect,
 * whereas parent data changes only rerun the three Determine methods against the lists already
 * loaded.
 */
using MvvmCross.ViewModels;
using Pohoda.Core.Print;
using Pohoda.Core.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Print;
using Velsara.Print.Constants;
using Velsara.Print.Extensions;
using Velsara.Print.Interfaces;
using Velsara.Print.Models;
using Velsara.Print.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Enums;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using Pohoda.Core.Services.Permissions.Interfaces;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Logging;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;

namespace Pohoda.Core.ViewModels.Hardware
{
    public class HardwarePrintViewChildModel : HardwareChildViewModelBase
    {
        /// <summary>
        /// Held so that SubscribeMessageHandlers creates the UsbChanged subscription only once and
        /// UnsubscribeMessageHandlers can dispose it.
        /// </summary>
        private MvxSubscriptionToken onUsbChangedSubscriptionToken;

        private ObservableCollection<PrinterInfo> printerList;
        public ObservableCollection<PrinterInfo> PrinterList
        {
            get => printerList;
            set
            {
                if (printerList == value)
                {
                    return;
                }

                printerList = value;
                RaisePropertyChanged(() => PrinterList);
                // IsPrinterListEmpty is derived from this list, so it is raised here as well; it
                // is raised only when the whole collection is replaced, not when items are added
                // to the existing one.
                RaisePropertyChanged(() => IsPrinterListEmpty);
            }
        }

        private bool isSearchingPrinters;
        public bool IsSearchingPrinters
        {
            get => isSearchingPrinters;
            set
            {
                if (isSearchingPrinters == value)
                {
                    return;
                }

                isSearchingPrinters = value;
                RaisePropertyChanged(() => IsSearchingPrinters);
            }
        }

        /// <summary>
        /// True both before the first load, when the list is still null, and when the search
        /// returned no printers.
        /// </summary>
        public bool IsPrinterListEmpty => PrinterList == null || !PrinterList.Any();

        private PrinterInfo selectedPrinter;
        public PrinterInfo SelectedPrinter
        {
            get => selectedPrinter;
            set
            {
                if (selectedPrinter == value)
                {
                    return;
                }

                // DeviceSettings and the TCP visibility flags are updated before the field is
                // stored. A non-null printer leaves SelectedPrinterType untouched, because that
                // value comes from the protocol picker, while clearing the selection also resets
                // the type to 0.
                if (value != null)
                {
                    DeviceSettings.SelectedPrinterName = value.PrinterName;
                    DeviceSettings.SelectedPrinterMacAddress = value.MacAddress;
                    DeviceSettings.SelectedPrinterPort = (int)value.PrinterPort;

                    UpdatePrintPropertiesWhenSelectedPrinterChanged(value);
                }
                else
                {
                    DeviceSettings.SelectedPrinterName = null;
                    DeviceSettings.SelectedPrinterMacAddress = null;
                    DeviceSettings.SelectedPrinterPort = 0;
                    DeviceSettings.SelectedPrinterType = 0;

                    UpdatePrintPropertiesWhenSelectedPrinterChanged(null);
                }

                selectedPrinter = value;
                RaisePropertyChanged(() => SelectedPrinter);
                // IsGeneralPrintSettingsVisible depends on the selected printer's port, so it has
                // to be re-raised with the selection.
                RaisePropertyChanged(() => IsGeneralPrintSettingsVisible);
            }
        }
        /// <summary>
        /// Snapshot of the stored MAC address, taken as the last step of LoadPrintViewModelData
        /// before the user changes anything.
        /// </summary>
        public string OriginalSelectedPrinterMacAddress { get; set; }

        private ObservableCollection<PrintProtocolInfo> printProtocolInfoItemList;
        public ObservableCollection<PrintProtocolInfo> PrintProtocolInfoItemList
        {
            get => printProtocolInfoItemList;
            set
            {
                if (printProtocolInfoItemList == value)
                {
                    return;
                }

                printProtocolInfoItemList = value;
                RaisePropertyChanged(() => PrintProtocolInfoItemList);
            }
        }

        private PrintProtocolInfo selectedPrintProtocolInfoListItem;
        public PrintProtocolInfo SelectedPrintProtocolInfoListItem
        {
            get => selectedPrintProtocolInfoListItem;
            set
            {
                if (selectedPrintProtocolInfoListItem == value)
                {
                    return;
                }

                // A null value leaves the stored printer type as it is, so losing the protocol
                // selection does not wipe the saved type.
                if (value != null)
                {
                    DeviceSettings.SelectedPrinterType = (int)value.PrinterType;
                }

                selectedPrintProtocolInfoListItem = value;
                RaisePropertyChanged(() => SelectedPrintProtocolInfoListItem);
            }
        }

        public bool IsGeneralPrintSettingsVisible
        {
            get
            {
                // Shown only under the Czech locale for a selected non-USB printer. For example,
                // Czech with a TCP printer gives true, Czech with a USB printer gives false, and
                // no selection gives false.
                if (ApplicationLocale.IsCzech && SelectedPrinter is PrinterInfo p && p.PrinterPort != PrinterPort.USB)
                {
                    return true;
                }

                return false;
            }
        }

        private bool isPrintTcpIpAndPortVisible;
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
                RaisePropertyChanged(() => IsPrintTcpIpAndPortVisible);
            }
        }

        private bool isPrintTcpProtocolVisible;
        public bool IsPrintTcpProtocolVisible
        {
            get => isPrintTcpProtocolVisible;
            set
            {
                if (isPrintTcpProtocolVisible == value)
                {
                    return;
                }

                isPrintTcpProtocolVisible = value;
                RaisePropertyChanged(() => IsPrintTcpProtocolVisible);
            }
        }

        private ObservableCollection<NumberOfPrintedCharsOnRowListItem> numberOfCharsPrintedOnRowItemList;
        public ObservableCollection<NumberOfPrintedCharsOnRowListItem> NumberOfCharsPrintedOnRowItemList
        {
            get => numberOfCharsPrintedOnRowItemList;
            set
            {
                if (numberOfCharsPrintedOnRowItemList == value)
                {
                    return;
                }

                numberOfCharsPrintedOnRowItemList = value;
                RaisePropertyChanged(() => NumberOfCharsPrintedOnRowItemList);
            }
        }

        private NumberOfPrintedCharsOnRowListItem selectedNumberOfCharsPrintedOnRowListItem;
        public NumberOfPrintedCharsOnRowListItem SelectedNumberOfCharsPrintedOnRowListItem
        {
            get => selectedNumberOfCharsPrintedOnRowListItem;
            set
            {
                if (selectedNumberOfCharsPrintedOnRowListItem == value)
                {
                    return;
                }

                if (value != null)
                {
                    // A null item keeps the stored row width unchanged.
                    DeviceSettings.NumberOfCharsPrintedOnRow = value.Count;
                }

                selectedNumberOfCharsPrintedOnRowListItem = value;
                RaisePropertyChanged(() => SelectedNumberOfCharsPrintedOnRowListItem);
            }
        }

        public bool IsAutomaticPrintAllowed
        {
            // A missing DeviceSettings reads as false. The setter has neither a null guard nor an
            // equality check, so every assignment writes through and raises both notifications.
            get => DeviceSettings?.IsAutomaticPrintAllowed == true;
            set
            {
                DeviceSettings.IsAutomaticPrintAllowed = value;
                RaisePropertyChanged(() => IsAutomaticPrintAllowed);
                RaisePropertyChanged(() => IsAutomaticPrintAllowedSwitchText);
            }
        }
        public string IsAutomaticPrintAllowedSwitchText
        {
            get
            {
                return IsAutomaticPrintAllowed == true ?
                    SharedStrings.AutomaticPrintActivated :
                    SharedStrings.AutomaticPrintDeactivated;
            }
        }

        public bool IsPrintedWithoutDiacritics
        {
            get => DeviceSettings?.IsPrintedWithoutDiacritics == true;
            set
            {
                DeviceSettings.IsPrintedWithoutDiacritics = value;
                RaisePropertyChanged(() => IsPrintedWithoutDiacritics);
                RaisePropertyChanged(() => IsPrintedWithoutDiacriticsSwitchText);
            }
        }
        public string IsPrintedWithoutDiacriticsSwitchText
        {
            get
            {
                return IsPrintedWithoutDiacritics == true ?
                    SharedStrings.PrintWithoutDiacritics :
                    SharedStrings.PrintWithDiacritics;
            }
        }

        public bool IsPaperCut
        {
            get => DeviceSettings?.IsPaperCut == true;
            set
            {
                DeviceSettings.IsPaperCut = value;
                RaisePropertyChanged(() => IsPaperCut);
                RaisePropertyChanged(() => IsPaperCutSwitchText);
            }
        }
        public string IsPaperCutSwitchText
        {
            get
            {
                return IsPaperCut == true ?
                    SharedStrings.SettingsPrintCutPaper :
                    SharedStrings.SettingsPrintDoNotCutPaper;
            }
        }

        public bool IsCashDrawerOpened
        {
            get => DeviceSettings?.IsCashDrawerOpened == true;
            set
            {
                DeviceSettings.IsCashDrawerOpened = value;
                RaisePropertyChanged(() => IsCashDrawerOpened);
                RaisePropertyChanged(() => IsCashDrawerOpenedSwitchText);
            }
        }
        public string IsCashDrawerOpenedSwitchText
        {
            get
            {
                return IsCashDrawerOpened == true ?
                    SharedStrings.SettingsPrintOpenCashDrawer :
                    SharedStrings.SettingsPrintDoNotOpenCashDrawer;
            }
        }

        /// <summary>
        /// The lists must exist before the Determine calls, which match against them, and each of
        /// those calls returns early until IsDataLoaded is true. The printer has to be determined
        /// before the protocol item, because that step needs SelectedPrinter. The MAC snapshot is
        /// taken last: if the stored printer is no longer found, the selection becomes null, which
        /// clears the stored MAC, so the snapshot is null too.
        /// </summary>
        public async Task LoadPrintViewModelData()
        {
            var printerList = await GetPrinterList();

            PrinterList = new ObservableCollection<PrinterInfo>(printerList);
            NumberOfCharsPrintedOnRowItemList = new ObservableCollection<NumberOfPrintedCharsOnRowListItem>(GetNumberOfPrintedCharsOnRowList());
            PrintProtocolInfoItemList = new ObservableCollection<PrintProtocolInfo>(PrintProtocolInfo.GetNetworkPrinterProtocolInfos());

            DetermineSelectedPrinter();
            DetermineSelectedNumberOfCharsPrintedOnRowItem();
            DetermineSelectedPrintProtocolInfoItem();

            OriginalSelectedPrinterMacAddress = DeviceSettings.SelectedPrinterMacAddress;
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null check stops a second subscription if this method is called again before
            // unsubscribing.
            if (onUsbChangedSubscriptionToken == null)
                onUsbChangedSubscriptionToken = Messenger.Subscribe<UsbChanged>(OnUsbChanged);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            // Disposing the token ends the subscription, and nulling it lets a later
            // SubscribeMessageHandlers subscribe again.
            onUsbChangedSubscriptionToken?.Dispose();
            onUsbChangedSubscriptionToken = null;

            base.UnsubscribeMessageHandlers();
        }

        private void OnUsbChanged(UsbChanged message)
        {
            if (message == null)
            {
                return;
            }

            // The flag is cleared before the handler runs, so it stays cleared even if handling
            // throws.
            message.CanSaveIntoDB = false;

            try
            {
                OnUsbPrinterEvent(message.PrinterInfo, message.UsbPrinterEventEnum);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Every event reruns the whole printer search and replaces the list. On Attached, the
        /// attached printer is reselected by name, MAC and port; if the new list lacks it, the
        /// selection becomes null and the stored printer settings are cleared. On Detached, the
        /// first printer is selected, or null if none are left. Any other event value only
        /// refreshes the list.
        /// </summary>
        public async void OnUsbPrinterEvent(PrinterInfo printerInfo, UsbPrinterEventEnum usbPrinterEventEnum)
        {
            var printerList = await GetPrinterList();
            PrinterList = new ObservableCollection<PrinterInfo>(printerList);
            if (PrinterList == null)
                return;

            if (usbPrinterEventEnum == UsbPrinterEventEnum.Attached)
            {
                if (printerInfo != null)
                    FindAndSetPrinter(printerInfo.PrinterName, printerInfo.MacAddress, (int)printerInfo.PrinterPort);
            }
            else if (usbPrinterEventEnum == UsbPrinterEventEnum.Detached)
            {
                SelectedPrinter = PrinterList.FirstOrDefault();
            }
        }

        private void FindAndSetPrinter(string printerName, string printerMacAddress, int printerPort)
        {
            if (PrinterList == null)
            {
                return;
            }

            // All three of name, MAC and port must match. If nothing matches, null is assigned,
            // and the setter then clears the stored name, MAC, port and type.
            SelectedPrinter = PrinterList.FirstOrDefault(p =>
             p.PrinterName == printerName
             && p.MacAddress == printerMacAddress
             && (int)p.PrinterPort == printerPort);
        }
        private void UpdatePrintPropertiesWhenSelectedPrinterChanged(PrinterInfo printerInfo)
        {
            if (printerInfo != null)
            {
                // TCP printers show the IP and port fields. The protocol picker additionally
                // requires that PrintHelper.IsEkasaPrinter returns false for the printer's MAC
                // address.
                IsPrintTcpIpAndPortVisible = printerInfo.PrinterPort == PrinterPort.TCP;
                IsPrintTcpProtocolVisible = printerInfo.PrinterPort == PrinterPort.TCP && !PrintHelper.IsEkasaPrinter(printerInfo.MacAddress);

                // The printer's own TCP port is copied only when none is stored (0), so a port
                // already saved survives reselecting a TCP printer.
                if (DeviceSettings.SelectedPrinterTcpPort == 0 && printerInfo.PrinterPort == PrinterPort.TCP)
                    DeviceSettings.SelectedPrinterTcpPort = printerInfo.TcpPortNumber;

            }
            else
            {
                IsPrintTcpIpAndPortVisible = false;
                IsPrintTcpProtocolVisible = false;
            }
        }

        private void DetermineSelectedPrinter()
        {
            if (!IsDataLoaded || PrinterList == null)
            {
                return;
            }

            // When a printer is selected but no name is stored, the printer is looked up again by
            // its own identity; otherwise the identity stored in DeviceSettings is used.
            if (SelectedPrinter != null && DeviceSettings.SelectedPrinterName == null)
            {
                FindAndSetPrinter(SelectedPrinter.PrinterName, SelectedPrinter.MacAddress, (int)SelectedPrinter.PrinterPort);
            }
            else
            {
                FindAndSetPrinter(DeviceSettings.SelectedPrinterName, DeviceSettings.SelectedPrinterMacAddress, DeviceSettings.SelectedPrinterPort);
            }
        }

        private void DetermineSelectedPrintProtocolInfoItem()
        {
            // Only TCP and Bluetooth printers take a protocol. For any other port, or before
            // loading, the previous protocol selection is left in place.
            if (!IsDataLoaded ||
                PrintProtocolInfoItemList == null ||
                SelectedPrinter == null ||
                SelectedPrinter.PrinterPort.NotIn(PrinterPort.TCP, PrinterPort.BT))
            {
                return;
            }

            // The setter stores (int)PrinterType, and here each item's PrinterType.GetHashCode()
            // is compared with that stored int. If nothing matches, null is assigned and the
            // stored type stays unchanged.
            SelectedPrintProtocolInfoListItem = PrintProtocolInfoItemList.FirstOrDefault(x =>
                x.PrinterType.GetHashCode() == DeviceSettings.SelectedPrinterType);
        }

        private void DetermineSelectedNumberOfCharsPrintedOnRowItem()
        {
            if (!IsDataLoaded ||
                NumberOfCharsPrintedOnRowItemList == null)
            {
                return;
            }

            // If the stored count is not among the items, the selection becomes null and the
            // stored count stays unchanged.
            SelectedNumberOfCharsPrintedOnRowListItem = NumberOfCharsPrintedOnRowItemList.FirstOrDefault(c => c.Count == DeviceSettings.NumberOfCharsPrintedOnRow);
        }

        /// <summary>
        /// IsSearchingPrinters is true for the whole search and reset in finally, including on
        /// failure. Any exception yields an empty list rather than propagating. Under the Slovak
        /// locale, the Bluetooth permission check and the BLE search are skipped, and false is
        /// passed as SearchPrinters' second argument.
        /// </summary>
        private async Task<IEnumerable<PrinterInfo>> GetPrinterList()
        {
            var printService = Mvx.IoCProvider.Resolve<IPrintService>();

            try
            {
                IsSearchingPrinters = true;

                await ResolveBluetoothConnectPermission();

                // The synchronous SearchPrinters call is moved off the calling thread with
                // Task.Run.
                var printerInfos = await Task.Run(() => printService.SearchPrinters(true, !ApplicationLocale.IsSlovak));

                // This Where is lazy; it is evaluated by the ToList calls below.
                printerInfos = printerInfos.Where(p => p.MacAddress.NotIn(
                    "SmbMacAddress",
                    "PdfAndroidApiPrintMacAddress"));

                if (ApplicationLocale.IsSlovak)
                {
                    var printerList = printerInfos.ToList();
                    // FillPrinterOrders receives the filtered list, with no BLE printers added
                    // under this locale.
                    PrinterListExtensions.FillPrinterOrders(printerList);

                    return printerList;
                }

                // In the non-Slovak path, BLE printers are appended after the filtered ones, and
                // FillPrinterOrders then runs on the combined list.
                var blePrinters = await printService.SearchBlePrinters();

                var result = printerInfos.Concat(blePrinters).ToList();

                PrinterListExtensions.FillPrinterOrders(result);

                return result;
            }
            catch (Exception)
            {
                return Enumerable.Empty<PrinterInfo>();
            }
            finally
            {
                IsSearchingPrinters = false;
            }
        }

        private async Task ResolveBluetoothConnectPermission()
        {
            // Consistent with GetPrinterList, which does no Bluetooth search under the Slovak
            // locale.
            if (ApplicationLocale.IsSlovak)
            {
                return;
            }

            var permissionService = Mvx.IoCProvider.Resolve<IPermissionService>();
            var result = await permissionService.ResolveBluetoothConnectPermission();

            // A denial only shows a warning; the printer search continues afterwards.
            if (!result.IsGranted)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Warning,
                    SharedStrings.UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions);
            }
        }

        /// <summary>
        /// Builds one item per PrinterNumberOfChars value, so each item's Count equals that enum
        /// member's numeric value.
        /// </summary>
        private IEnumerable<NumberOfPrintedCharsOnRowListItem> GetNumberOfPrintedCharsOnRowList() =>
            Enum.GetValues(typeof(PrinterNumberOfChars)).Cast<int>().Select(c => new NumberOfPrintedCharsOnRowListItem(c));

        #region IMvxMessenger Methods

        /// <summary>
        /// Re-matches the selections against the lists already loaded, without a new printer
        /// search.
        /// </summary>
        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);

            DetermineSelectedPrinter();
            DetermineSelectedNumberOfCharsPrintedOnRowItem();
            DetermineSelectedPrintProtocolInfoItem();
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            // Local data messages not supported by this child
        }

        #endregion

    }
}
