/*
 * A warranty length that is nullable when unset, paired with the unit it is counted in.
 */
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public interface IWarrantySupport
    {
        int? WarrantyLength { get; set; }
        WarrantyUnitEnum WarrantyUnit { get; set; }
    }
}
