using Android.Content;
using Velsara.Print.Droid.Utils;
using Velsara.Print.Models;
using System;

namespace Velsara.Print.Droid.BroadcastReceivers
{
    /// <summary>
    /// Monitoring class of events connected with USB permissions.
    /// </summary>
    public class PermissionReceiver : BroadcastReceiver
    {
        #region Delegates

        /// <summary>
        /// Receiving of successful permission for a USB device.
        /// </summary>
        Action<PrinterInfo> PermissionGranted { get; }

        #endregion Delegates

        #region Construktor

        /// <param name="permissionGranted">USB device permission notification</param>
        public PermissionReceiver(
            Action<PrinterInfo> permissionGranted
            )
        {
            this.PermissionGranted = permissionGranted;
        }

        #endregion Construktor

        #region Consts

        /// <summary>
        /// Intent extra key that decides whether a granted permission should be reported through
        /// PermissionGranted.
        /// </summary>
        public const string InvokePostAction = "InvokePostAction";
        /// <summary>
        /// Permission for a USB device.
        /// </summary>
        public const string ActionUsbPermission = "cz.velsara.USB_PERMISSION";

        #endregion Consts

        #region Public methods

        #region Request Permission

        /// <summary>
        /// Receiving a USB device permission notification.
        /// </summary>
        /// <param name="context">Derived android.content.Context class.</param>
        /// <param name="intent">Derived android.content.Intent class.</param>
        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;

            // Other actions are ignored, so the receiver can share a filter with other broadcasts.
            if (ActionUsbPermission.Equals(action))
            {
                var usbDevice = intent.GetParcelableExtra(Android.Hardware.Usb.UsbManager.ExtraDevice) as Android.Hardware.Usb.UsbDevice;
                bool permission = intent.GetBooleanExtra(Android.Hardware.Usb.UsbManager.ExtraPermissionGranted, false);

                // The callback only runs when permission was granted, the device extra is present
                // and the requester asked for the post action.
                if (permission && usbDevice is not null
                  && intent.GetBooleanExtra(InvokePostAction, false))
                {
                    PermissionGranted?.Invoke(DroidPrintHelper.GetUsbPrinterInfo(usbDevice));
                }
            }
        }
        #endregion Request Permission

        #endregion Public methods
    }
}
