namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Where a liquidation was made: on the base document in this application (ZAKLADNI_DOKLAD,
    /// the default) or in Pohoda (Ph).
    /// </summary>
    public enum LiquidationOriginEnum
    {
        ZAKLADNI_DOKLAD = 0,
        Ph = 1
    }
}
