using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class RegistrationNumberTransferService : RegistrationNumberServiceBase<RegistrationNumberTransferRepository, RegistrationNumberTransferAgendaFilterModel>
    {
        /// <summary>
        /// Async wrapper; the sync overload below does the repository work on the ExecuteAsync
        /// path.
        /// </summary>
        public Task<List<RegistrationNumberTransferGridRow>> LoadRegistrationNumberTransferGridRowAsync(
            RegistrationNumberTransferAgendaFilterModel filterModel,
            CancellationToken token)
        {
            return this.ExecuteAsync(
                () => LoadRegistrationNumberTransferGridRowAsync(filterModel),
                token);
        }

        /// <summary>
        /// Despite its name this overload is synchronous and is meant to run inside ExecuteAsync.
        /// </summary>
        protected List<RegistrationNumberTransferGridRow> LoadRegistrationNumberTransferGridRowAsync(
            RegistrationNumberTransferAgendaFilterModel filterModel)
        {
            return this.Repository.GetRegistrationNumberTransferGridRows(filterModel);
        }
    }
}
