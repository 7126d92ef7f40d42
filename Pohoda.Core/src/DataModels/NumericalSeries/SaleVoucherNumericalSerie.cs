/*
 * Numerical series that adds a SaleVoucherType field, which RangeEnum checks against the range of
 * the SaleVoucherType enum.
 */
using Velsara.Common.Attributes;

using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class SaleVoucherNumericalSerie : NumericalSeriesBase
    {
        [RangeEnum(typeof(SaleVoucherType))]
        public SaleVoucherType SaleVoucherType { get; set; }
    }
}
