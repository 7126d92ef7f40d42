using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.OS;
using Velsara.Print.Constants;
using Velsara.Print.Droid.BroadcastReceivers;
using Velsara.Print.Models;

namespace Velsara.Print.Droid.Utils
{
    /// <summary>
    /// Class contains common mehthods for printing on Android devices.
    /// </summary>
    public static class DroidPrintHelper
    {
        #region Public methods

        /// <summary>
        /// Determines whether the USB device can print.
        /// </summary>
        /// <param name="device">USB device</param>
        /// <returns>Information whether the USB device can print or not</returns>
        public static bool CanDevicePrint(UsbDevice device)
        {
            bool check = false;

            // A standard printer-class interface returns at once; a vendor-specific interface
            // (class 255) only counts when no printer-class interface is found on any later
            // interface.
            for (int i = 0; i < device.InterfaceCount; i++)
            {
                using var interfaces = device.GetInterface(i);

                if (interfaces.InterfaceClass == UsbClass.Printer)
                    return true;
                if ((int)interfaces.InterfaceClass == 255) //VendorSpec
                {
                    check = true;
                }
            }
            return check;
        }

        /// <summary>
        /// Creates a PendingIntent (USB_PERMISSION) for attached USB devices  
        /// and checks if the device has appropriate permits.
        /// </summary>
        /// <param name="activity">Android activity</param>
        /// <param name="permissionReceiver">Specifies class which after processing USB_PERMISSION
        /// should add if the device has appropriate permits</param>
        /// <param name="invokePostAction">Specifies if the device should check appropriate permits.</param>
        public static void FindUsbPrinters(Activity activity, PermissionReceiver permissionReceiver, bool invokePostAction)
        {
            if (activity.GetSystemService(Context.UsbService) is UsbManager usbManager)
            {
                var printerDevices = usbManager.DeviceList.Values;

                foreach (var device in printerDevices)
                {
                    // Only printable devices still lacking permission get a request, so devices
                    // already granted are skipped.
                    if (CanDevicePrint(device) && !usbManager.HasPermission(device))
                    {
                        var permissionIntent = new Intent(PermissionReceiver.ActionUsbPermission);
                        permissionIntent.PutExtra(PermissionReceiver.InvokePostAction, invokePostAction);
                        permissionIntent.SetPackage(activity.PackageName);
                        // Request code 0 with the same action means every device shares one
                        // pending intent; the device itself comes back in the permission broadcast
                        // extras.
                        var pendingIntent = PendingIntent.GetBroadcast(activity
                          , 0, permissionIntent, PendingIntentFlags.Mutable);

                        if (pendingIntent != null)
                            usbManager.RequestPermission(device, pendingIntent);
                    }
                }
            }
        }

        /// <summary>
        /// Gets information about USB device.
        /// </summary>
        /// <param name="device">USB device</param>
        /// <returns>Information about USB device</returns>
        public static PrinterInfo GetUsbPrinterInfo(UsbDevice device)
        {
            var printerType = PrinterType.Common;

            // Vendor id 1305 (0x0519, Star Micronics) is mapped to the StarMicronics printer type;
            // every other vendor stays Common.
            if (device.VendorId == 1305)
            {
                printerType = PrinterType.StarMicronics;
            }

            // The USB "mac address" is vendor and product id, for example 1305:514, so two
            // identical models attached together share one address.
            var macAddress = $"{device.VendorId}:{device.ProductId}";
            var name = macAddress;

            // ProductName is only read on API 21 and above; older devices keep the id pair as the
            // name.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                name = string.IsNullOrWhiteSpace(device.ProductName) ? Resources.Strings.Printer : device.ProductName;
            }

            return new PrinterInfo(name, macAddress, printerType, PrinterPort.USB, null, null);
        }

        #endregion Public methods
    }
}
