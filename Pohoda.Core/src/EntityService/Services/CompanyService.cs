/*
 * Saves a company together with newly created default device settings and links the two by Guid.
 * The async form runs both writes inside one ExecuteAsyncInTransaction call.
 */
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services
{
    public class CompanyService
        : SyncableEntityServiceBase<Company, CompanyRepository>
    {
        public Task SaveCompanyAndCreateDefaultSettingsAsync(Company company, CancellationToken token = default)
        {
            return ExecuteAsyncInTransaction(() => SaveCompanyAndCreateDefaultSettings(company), token);
        }


        public void SaveCompanyAndCreateDefaultSettings(Company company)
        {
            var defaultDeviceSettings = CompanyDeviceSettings.CreateDefault(company);

            // The id is set before either write, so the stored company already refers to the
            // settings record inserted just below.
            company.DeviceSettingsId = defaultDeviceSettings.Guid;

            Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().InsertOrUpdateEntity(defaultDeviceSettings);
            InsertOrUpdateEntity(company);
        }
    }
}
