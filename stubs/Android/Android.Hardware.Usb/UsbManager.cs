// Stand-in for Mono.Android's Android.Hardware.Usb (UsbManager, UsbDevice, UsbInterface, UsbEndpoint,
// UsbDeviceConnection, UsbClass, UsbAddressing): the USB host of this machine, with no devices attached to it.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;

namespace Android.Hardware.Usb
{
    public enum UsbClass
    {
        PerInterface = 0,
        Printer = 7,
        MassStorage = 8,
        VendorSpec = 255,
    }

    public enum UsbAddressing
    {
        Out = 0,
        In = 128,
    }

    [Register("android/hardware/usb/UsbManager", DoNotGenerateAcw = true)]
    public class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";
        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";
        public const string ExtraDevice = "device";
        public const string ExtraPermissionGranted = "permission";

        internal static readonly UsbManager Instance = new UsbManager();

        /// <summary>
        /// Always empty here, and a new dictionary on each call; on Android it maps each attached
        /// device's name to its UsbDevice.
        /// </summary>
        public IDictionary<string, UsbDevice> DeviceList => new Dictionary<string, UsbDevice>();

        /// <summary>
        /// Always false in this stub, whereas Android answers whether the app holds access to the
        /// device.
        /// </summary>
        public bool HasPermission(UsbDevice device) => false;

        /// <summary>The system would ask the user; with no one there, the answer is "not granted".</summary>
        public void RequestPermission(UsbDevice device, PendingIntent pi)
        {
            var answer = new Android.Content.Intent();
            answer.PutExtra(ExtraDevice, device);
            answer.PutExtra(ExtraPermissionGranted, false);
            pi.Send(Application.Context, Result.Ok, answer);
        }

        /// <summary>
        /// Always null here; Android opens a connection once permission is granted.
        /// </summary>
        public UsbDeviceConnection OpenDevice(UsbDevice device) => null;
    }

    [Register("android/hardware/usb/UsbDevice", DoNotGenerateAcw = true)]
    public class UsbDevice : Java.Lang.Object
    {
        UsbDevice() { }

        public int VendorId { get; }
        public int ProductId { get; }
        public string ProductName { get; }
        public int InterfaceCount => 0;
        public UsbInterface GetInterface(int index) => null;
    }

    [Register("android/hardware/usb/UsbInterface", DoNotGenerateAcw = true)]
    public class UsbInterface : Java.Lang.Object
    {
        UsbInterface() { }

        public UsbClass InterfaceClass { get; }
        public int EndpointCount => 0;
        public UsbEndpoint GetEndpoint(int index) => null;
    }

    [Register("android/hardware/usb/UsbEndpoint", DoNotGenerateAcw = true)]
    public class UsbEndpoint : Java.Lang.Object
    {
        UsbEndpoint() { }

        public UsbAddressing Direction { get; }
    }

    [Register("android/hardware/usb/UsbDeviceConnection", DoNotGenerateAcw = true)]
    public class UsbDeviceConnection : Java.Lang.Object
    {
        UsbDeviceConnection() { }

        public bool ClaimInterface(UsbInterface intf, bool force) => false;
        public bool ReleaseInterface(UsbInterface intf) => false;
        public Task<int> BulkTransferAsync(UsbEndpoint endpoint, byte[] buffer, int length, int timeout) => Task.FromResult(-1);
        public void Close() { }
    }
}
