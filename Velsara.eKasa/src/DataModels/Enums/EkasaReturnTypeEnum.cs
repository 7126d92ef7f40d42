/*
 * Kind of return an item carries; None, zero, is the default.
 */
namespace Velsara.eKasa.DataModels.Enums
{
    public enum EkasaReturnTypeEnum
    {
        None = 0,
        PackageReturn = 1,
        VoucherReturn = 2
    }
}
