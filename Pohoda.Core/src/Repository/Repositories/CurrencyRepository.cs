/*
 * Repository for currencies, using the plain entity base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CurrencyRepository : EntityRepositoryBase<Currency>
    {}
}
