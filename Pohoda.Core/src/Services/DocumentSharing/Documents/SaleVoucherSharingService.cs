/*
 * Shares sale vouchers with the default sharing behavior unchanged.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Services.DocumentSharing.Documents;

public class SaleVoucherSharingService : DocumentSharingServiceBase<SaleVoucher, SaleVoucherItem>
{
}
