/*
 * Names VAT rate categories with explicit values 0 to 6, so reordering members keeps each name's
 * number.
 */
namespace Velsara.QrCode.Constants
{
    public enum VatSortType
    {
        ZeroVatRate = 0,
        BaseVatRate = 1,
        CutVatRate = 2,
        CutVatRate2 = 3,
        SuperCutVatRate = 4,
        ParkingVatRate = 5,
        UnsetVatRate = 6
    }
}
