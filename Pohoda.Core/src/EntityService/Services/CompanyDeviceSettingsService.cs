/*
 * Exposes the base entity service for company device settings, adding no members of its own.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class CompanyDeviceSettingsService : EntityServiceBase<CompanyDeviceSettings, CompanyDeviceSettingsRepository>
    {
    }
}
