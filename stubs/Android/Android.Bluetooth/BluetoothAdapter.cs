// Stand-in for Mono.Android's Android.Bluetooth (BluetoothAdapter, BluetoothDevice, BluetoothSocket):
// this machine has no Bluetooth adapter, so DefaultAdapter is null, as on such a device.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Bluetooth
{
    [Register("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        BluetoothAdapter() { }

        public static BluetoothAdapter DefaultAdapter => null;

        public bool IsEnabled => false;
        public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice>();
    }

    [Register("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        BluetoothDevice() { }

        public string Address { get; }
        public string Name { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) =>
            throw new Java.IO.IOException("Bluetooth is not available");
    }

    [Register("android/bluetooth/BluetoothSocket", DoNotGenerateAcw = true)]
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        BluetoothSocket() { }

        public bool IsConnected => false;
        /// <summary>
        /// These streams are empty and discard writes, whereas Android's carry the remote device's
        /// data.
        /// </summary>
        public Stream InputStream => Stream.Null;
        public Stream OutputStream => Stream.Null;
        public Task ConnectAsync() => Task.FromException(new Java.IO.IOException("Bluetooth is not available"));
        public void Close() { }
    }
}
