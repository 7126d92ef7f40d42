/*
 * Reports the removal of a printable USB device. When the detached broadcast carries a device that
 * DroidPrintHelper.CanDevicePrint accepts, the callback receives that device's PrinterInfo. No
 * permission check is made.
 */
using Android.Content;
using Android.Hardware.Usb;
using Velsara.Print.Droid.Utils;
using Velsara.Print.Models;
using System;

namespace Velsara.Print.Droid.BroadcastReceivers
{
    public class UsbDetachedReceiver : BroadcastReceiver
    {
        #region Delegates

        Action<PrinterInfo> UsbDeviceDetached { get; }

        #endregion Delegates

        #region Constructor

        /// <param name="usbDeviceDetached">Detached USB device notification</param>
        public UsbDetachedReceiver(
            Action<PrinterInfo> usbDeviceDetached
            )
        {
            UsbDeviceDetached = usbDeviceDetached;
        }

        #endregion Constructor

        #region Public methods

        #region Usb
        /// <summary>
        /// Receiving USB device detached from application.
        /// </summary>
        /// <param name="context">Derived android.content.Context class.</param>
        /// <param name="intent">Derived android.content.Intent class.</param>
		public override void OnReceive(Context context, Intent intent)
		{
            var action = intent.Action;

            if (UsbManager.ActionUsbDeviceDetached.Equals(action))
            {
                var usbDevice = intent.GetParcelableExtra(UsbManager.ExtraDevice) as UsbDevice;

                if (usbDevice is not null && DroidPrintHelper.CanDevicePrint(usbDevice))
                {
                    // MacAddress is the vendor id and product id joined by a colon, for example
                    // vendor 1305 with product 3 gives "1305:3". This is the same key the attach
                    // path reports, so listeners can match the two.
                    UsbDeviceDetached?.Invoke(DroidPrintHelper.GetUsbPrinterInfo(usbDevice));
                }
            }
		}
        #endregion Usb

        #endregion Public methods
    }
}
