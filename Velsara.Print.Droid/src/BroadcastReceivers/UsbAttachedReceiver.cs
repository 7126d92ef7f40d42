/*
 * Handles the system's USB-attached broadcast for devices that DroidPrintHelper.CanDevicePrint
 * accepts. If the app already holds permission for the device, the PrinterInfo built by
 * DroidPrintHelper.GetUsbPrinterInfo goes straight to the callback. Otherwise a permission request
 * is started, and its reply is delivered to PermissionReceiver, which raises its own callback once
 * permission is granted.
 */
using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Velsara.Print.Droid.Utils;
using Velsara.Print.Models;
using System;

namespace Velsara.Print.Droid.BroadcastReceivers
{
    public class UsbAttachedReceiver : BroadcastReceiver
    {
        #region Delegates

        /// <summary>
        /// Receiving USB device attached from app.
        /// </summary>
        Action<PrinterInfo> UsbDeviceAttached { get; }

        #endregion Delegates

        #region Constructor

        /// <param name="usbDeviceAttached">Attached USB device notification</param>
        public UsbAttachedReceiver(
            Action<PrinterInfo> usbDeviceAttached
            )
        {
            UsbDeviceAttached = usbDeviceAttached;
        }
        #endregion Constructor

        #region Public methods

        #region Usb
        /// <summary>
        /// Receiving USB device attached notification.
        /// </summary>
        /// <param name="context">Derived android.content.Context class.</param>
        /// <param name="intent">Derived android.content.Intent class.</param>
		public override void OnReceive(Context context, Intent intent)
		{
            var action = intent.Action;

            // Intents with any other action are ignored.
            if (UsbManager.ActionUsbDeviceAttached.Equals(action))
            {
                var usbDevice = intent.GetParcelableExtra(UsbManager.ExtraDevice) as UsbDevice;

                // A missing device extra, or a device with neither a printer-class nor a
                // vendor-specific (class 255) interface, ends handling without a callback.
                if (usbDevice is not null && DroidPrintHelper.CanDevicePrint(usbDevice))
                {
                    var usbManager = context.GetSystemService(Context.UsbService) as UsbManager;

                    if (usbManager is not null)
                    {
                        // When permission is already held, the printer is reported at once and no
                        // request is made.
                        if (usbManager.HasPermission(usbDevice))
                            UsbDeviceAttached?.Invoke(DroidPrintHelper.GetUsbPrinterInfo(usbDevice));
                        else
                        {
                            var permissionIntent = new Intent(PermissionReceiver.ActionUsbPermission);
                            // PermissionReceiver invokes its callback only when this extra is
                            // true, so leaving it out would drop the grant.
                            permissionIntent.PutExtra(PermissionReceiver.InvokePostAction, true);
                            // Limits delivery of the permission reply to this app's own package.
                            permissionIntent.SetPackage(context.PackageName);
                            // Mutable, so the system can add the device and grant-result extras
                            // that PermissionReceiver reads.
                            var pendingIntent = PendingIntent.GetBroadcast(context
                              , 0, permissionIntent, PendingIntentFlags.Mutable);

                            if (pendingIntent != null)
                                usbManager.RequestPermission(usbDevice, pendingIntent);
                        }
                    }
                }
            }
		}
        #endregion Usb

        #endregion Public methods
    }
}
