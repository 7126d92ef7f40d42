/*
 * Decides whether a liquidation may be edited, based on its origin and its sync markers.
 */
namespace Pohoda.Core.DataModels.Extensions.Liquidations
{
    using Velsara.Common.Constants.Enums;

    public static class LiquidationExtensions
    {
        #region  Public methods
        public static bool IsLiquidationEditable(this Liquidation liquidation)
        {
            // Only liquidations with origin Ph can be edited. A liquidation from any other origin
            // returns false.
            if (liquidation.LiquidationOrigin == LiquidationOriginEnum.Ph)
            {
                // A Ph liquidation that was never synced (no PhSyncDate) is editable. Once it has
                // been synced, it stays editable only while PhSyncStatus has a value.
                if (liquidation.PhSyncDate.HasValue)
                {
                    return liquidation.PhSyncStatus.HasValue;
                }

                return true;
            }

            return false;
        }
        #endregion
    }
}
