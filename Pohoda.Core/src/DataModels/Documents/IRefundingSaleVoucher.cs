/*
 * Exposes which kind of refund document a sale voucher represents.
 */
using Velsara.Common.Constants.Enums;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IRefundingSaleVoucher
    {
        RefundDocumentTypeEnum RefundDocumentType { get; set; }
    }
}
