/*
 * Async access to registration numbers: all numbers for one item template as grid rows, and
 * GUID-name pairs for a single id or a list of ids. Each method runs one repository call through
 * ExecuteAsync with the given token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class RegistrationNumberService : RegistrationNumberServiceBase<RegistrationNumberRepository, RegistrationNumberAgendaFilterModel>
    {
        /// <summary>
        /// Without showOnlyAvailable set, the repository is asked for all numbers, not just the
        /// available ones.
        /// </summary>
        public Task<List<RegistrationNumberGridRow>> GetAllByItemTemplateGuidAsync(Guid id, bool showOnlyAvailable = false, CancellationToken token = default)
        {
            return this.ExecuteAsync(
                () => this.Repository.GetAllByItemTemplateGuid(id, showOnlyAvailable),
                token);
        }

        public Task<List<GuidNameHolder>> GetIdWithNameByIdListAsync(IEnumerable<Guid> ids, CancellationToken token = default)
        {
            return this.ExecuteAsync(
                () => this.Repository.GetIdWithNameByIdList(ids),
                token);
        }

        public Task<GuidNameHolder> GetIdWithNameByIdAsync(Guid id, CancellationToken token = default)
        {
            return this.ExecuteAsync(
                () => this.Repository.GetIdWithNameById(id),
                token);
        }
    }
}
