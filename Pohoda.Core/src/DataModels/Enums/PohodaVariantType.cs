namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// Typ varianty (0: POHODA mini, 1: POHODA Lite, 2: POHODA Standard, 3: POHODA Profi, 4: POHODA Premium, 5: POHODA Komplet, 6: POHODA Jazz, 29: POHODA Lite (MLP), 30: POHODA Standard (MLP), 31: POHODA Profi (MLP), 32: POHODA Premium (MLP), 33: POHODA Komplet (MLP), 34: POHODA Jazz (MLP), 55: AddCal 1, 56: AddCal 5, 57: AddCal 10, 64: mPOHODA BASIC, 65: mPOHODA PRO, 66: mPOHODA PRIVATE, 67: Ext_ICO)
    /// </summary>
    public enum PohodaVariantType
    {
        /// <summary>
        /// neznámá varianta
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Values follow the numbering in the summary above and must not be changed.
        /// </summary>
        PohodaMini = 0,
        PohodaLite = 1,
        PohodaStandard = 2,
        PohodaProfi = 3,
        PohodaPremium = 4,
        PohodaKomplet = 5,
        PohodaJazz = 6,
        PohodaLiteMLP = 29,
        PohodaStandardMLP = 30,
        PohodaProfiMLP = 31,
        PohodaPremiumMLP = 32,
        PohodaKompletMLP = 33,
        PohodaJazzMLP = 34,
        AddCal1 = 55,
        AddCal5 = 56,
        AddCal10 = 57,
        MPohodaBasic = 64,
        MPohodaPro = 65,
        MPohodaPriv = 66,
        ExtIco = 67
    }
}
