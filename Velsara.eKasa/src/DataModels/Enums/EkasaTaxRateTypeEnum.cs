/*
 * VAT rate categories numbered from 1, so default zero names none.
 */
namespace Velsara.eKasa.DataModels.Enums
{
    public enum EkasaTaxRateTypeEnum
    {
        BaseVatRate = 1,
        CutVatRate = 2,
        CutVatRate2 = 3,
        SuperCutVatRate = 4,
        ZeroVatRate = 5
    }
}
