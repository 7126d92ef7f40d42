// Stand-in for Mono.Android's Android.Manifest: the names of the platform permissions the app asks for.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
            public const string CallPhone = "android.permission.CALL_PHONE";
        }
    }
}
