/*
 * Repository for payment types, using the syncable base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
	public class PaymentTypeRepository : SyncableEntityRepositoryBase<PaymentType>
	{}
}
