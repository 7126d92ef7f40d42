/*
 * Print status with explicit values: not printed, printed or error.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum EkasaStatusEnum
    {
        NotPrinted = 0,
        Printed = 1,
        Error = 2
    }
}
