using Velsara.Common.Attributes;

using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels.NumericalSeries
{
    public class SaleVoucherNumericalSerie : NumericalSeriesBase
    {
        /// <summary>
        /// Each sale voucher series belongs to one voucher type. RangeEnum rejects undefined
        /// values.
        /// </summary>
        [RangeEnum(typeof(SaleVoucherType))]
        public SaleVoucherType SaleVoucherType { get; set; }
    }
}
