/*
 * Holds Android helper routines for zipping a folder, hiding the soft keyboard and reacting to USB
 * printer attach and detach events. A printer event is first published as a UsbChanged message.
 * Subscribers decide through its CanSaveIntoDB flag whether the event may change the stored device
 * settings. Only then are the company device settings loaded, adjusted and written back both to
 * the session and through the settings service.
 */
using System.IO.Compression;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services;
using Velsara.Print.Models;
using static Pohoda.Core.App;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Droid.Helpers
{
    public static class ActionHelper
    {
        /// <summary>
        /// Asynchronously zips a directory into the specified output zip file.
        /// </summary>
        /// <param name="inputDir">The path of the directory to be zipped.</param>
        /// <param name="outputFile">The name of the output zip file.</param>
        private static async Task ZipFiles(string inputDir, string outputFile)
        {
            // The zip is built on a thread-pool thread via Task.Run, so an awaiting caller's
            // thread is not blocked while the directory is compressed.
            await Task.Run(() => ZipFile.CreateFromDirectory(inputDir, outputFile));
        }

        public static void HideKeyboardFrom(Android.App.Activity activity)
        {
            if (activity == null)
            {
                return;
            }
            var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // When nothing has focus, a new View is used so the call below still has a view whose
            // window token can be passed.
            var view = activity.CurrentFocus ?? new Android.Views.View(activity);
            imm.HideSoftInputFromWindow(view.WindowToken, 0);
        }

        /// <summary>
        /// This is async void with an event-handler shape, so callers cannot await it and get no
        /// signal when the database update finishes.
        /// </summary>
        public static async void UpdatePrintSettingsOnUsbPrinterEvent(object sender, UsbPrinterEventEnum usbPrinterEventEnum, PrinterInfo printerInfo)
        {
            bool canSaveIntoDB = false;
            IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Both the messenger and a sender are required. Without them, canSaveIntoDB stays
            // false and nothing is saved.
            if (messenger != null && sender != null)
            {
                UsbChanged message = new UsbChanged(sender, printerInfo, usbPrinterEventEnum);
                if (messenger.HasSubscriptionsFor<UsbChanged>())
                {
                    messenger.Publish(message);
                }
                // The flag is read from the message after Publish. With no subscribers, it keeps
                // whatever value UsbChanged gives it on construction.
                canSaveIntoDB = message.CanSaveIntoDB;
            }
            if (!canSaveIntoDB)
            {
                return;
            }
            CompanyDeviceSettings companyDeviceSettings = await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().GetEntityAsync(Session.DeviceSettings.Guid);
            if (companyDeviceSettings == null)
            {
                return;
            }
            // This continues only when the stored port is 1 or no MAC address is stored. For
            // example, port 2 with a stored MAC returns here, while port 2 with a null MAC goes
            // on.
            if (companyDeviceSettings.SelectedPrinterPort != 1 && companyDeviceSettings.SelectedPrinterMacAddress != null)
            {
                return;
            }
            bool settingsChanged = false;
            if (usbPrinterEventEnum == UsbPrinterEventEnum.Attached)
            {
                if (printerInfo != null)
                {
                    // An attach replaces the whole selection with the new printer, storing its
                    // port and type enums as ints.
                    companyDeviceSettings.SelectedPrinterName = printerInfo.PrinterName;
                    companyDeviceSettings.SelectedPrinterMacAddress = printerInfo.MacAddress;
                    companyDeviceSettings.SelectedPrinterPort = (int)printerInfo.PrinterPort;
                    companyDeviceSettings.SelectedPrinterType = (int)printerInfo.PrinterType;
                    settingsChanged = true;
                }
            }
            else if (usbPrinterEventEnum == UsbPrinterEventEnum.Detached && printerInfo != null && printerInfo.MacAddress == companyDeviceSettings.SelectedPrinterMacAddress)
            {
                // A detach clears the selection only when the detached printer's MAC equals the
                // selected one. Name and MAC become null and port and type become 0, so the check
                // above lets a later attach fill them again.
                companyDeviceSettings.SelectedPrinterName = null;
                companyDeviceSettings.SelectedPrinterMacAddress = null;
                companyDeviceSettings.SelectedPrinterPort = 0;
                companyDeviceSettings.SelectedPrinterType = 0;
                settingsChanged = true;
            }
            if (settingsChanged)
            {
                // The session copy is replaced before the save, so the in-memory settings match
                // what is written even while the update is still awaited.
                Session.DeviceSettings = companyDeviceSettings;
                await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().UpdateEntityAsync(Session.DeviceSettings);
            }
        }
    }

}
