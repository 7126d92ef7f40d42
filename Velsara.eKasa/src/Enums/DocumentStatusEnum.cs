/*
 * Printer-reported document state, ordered nonexistent, opened, in payment, closed; 999 means
 * unknown.
 */
namespace Velsara.eKasa.Enums
{
    /// <summary>
    /// DocumentStatus from printer.
    /// </summary>
    internal enum DocumentStatusEnum
    {
        DocumentDoesNotExist = 0,
        Opened = 1,
        IsInPayment = 2,
        Closed = 3,
        Unknown = 999
    }
}
