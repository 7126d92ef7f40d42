/*
 * Lists the connection kinds a printer can use, numbered zero to six.
 */
namespace Velsara.Print.Constants
{
    public enum PrinterPort
    {
        BT = 0,
        USB = 1,
        TCP = 2,
        BLE = 3,
        PDF = 4,
        SMB = 5,
        OS = 6
    }
}
