/*
 * USB printer attach and detach events; Attached is zero.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum UsbPrinterEventEnum
    {
        Attached = 0,
        Detached = 1
    }
}
