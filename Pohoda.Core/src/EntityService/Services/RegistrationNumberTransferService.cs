/*
 * Loads registration number transfer grid rows for a filter, with an async entry point that runs
 * the synchronous repository query through the inherited ExecuteAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    /// <summary>
    /// The type arguments bind the shared registration number base to the transfer repository and
    /// its filter model.
    /// </summary>
    public class RegistrationNumberTransferService : RegistrationNumberServiceBase<RegistrationNumberTransferRepository, RegistrationNumberTransferAgendaFilterModel>
    {
        /// <summary>
        /// Async wrapper; the sync method below does the repository work on the ExecuteAsync
        /// path.
        /// </summary>
        public Task<List<RegistrationNumberTransferGridRow>> LoadRegistrationNumberTransferGridRowAsync(
            RegistrationNumberTransferAgendaFilterModel filterModel,
            CancellationToken token)
        {
            // The lambda captures filterModel, so the query runs only when ExecuteAsync invokes
            // it.
            return this.ExecuteAsync(
                () => LoadRegistrationNumberTransferGridRow(filterModel),
                token);
        }

        /// <summary>
        /// Synchronous; meant to run inside ExecuteAsync.
        /// </summary>
        protected List<RegistrationNumberTransferGridRow> LoadRegistrationNumberTransferGridRow(
            RegistrationNumberTransferAgendaFilterModel filterModel)
        {
            // The filter model goes to the repository unchanged and its list is returned as is.
            return this.Repository.GetRegistrationNumberTransferGridRows(filterModel);
        }
    }
}
