/*
 * Repository for company device settings, using the plain entity base.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CompanyDeviceSettingsRepository : EntityRepositoryBase<CompanyDeviceSettings>
    {}
}
