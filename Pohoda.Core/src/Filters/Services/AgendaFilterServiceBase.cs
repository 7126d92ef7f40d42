/*
 * Loads and saves one agenda's filter settings as JSON in an AgendaFilter entity, using
 * TAgendaFilter as the model type. Loading looks the entity up by agenda type. A missing row, or
 * JSON that fails to deserialize, is replaced by the provider's default filter, which is stored
 * straight away. Saving serializes the model, then inserts or updates the row, then puts the model
 * into the agenda filter cache.
 */
using MvvmCross;
using Newtonsoft.Json;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Providers;
using Velsara.Common.Util;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Pohoda.Core.Filters.NewtonsoftJsonSerializerSettings;

namespace Pohoda.Core.Filters.Services
{
    public abstract class AgendaFilterServiceBase<TAgendaFilter> : EntityServiceBase<AgendaFilter, AgendaFilterRepository>, IAgendaFilterService<TAgendaFilter>, IAgendaFilterService
        where TAgendaFilter : IAgendaFilterModel, new()
    {
        /// <summary>
        /// Explicit implementation of the non-generic interface, so callers that hold only
        /// IAgendaFilterService receive the model as IAgendaFilterModel.
        /// </summary>
        async Task<IAgendaFilterModel> IAgendaFilterService.GetAgendaFilterByAgendaType(FilterAgendaTypeEnum type, CancellationToken token)
        {
            var databaseFilter = await GetAgendaFilterDatabaseModelByAgendaType(type, token);

            if (databaseFilter == null)
            {
                // The first load for an agenda type stores the default, so later loads find a row.
                return await GetDefaultAgendaFilter(type, token);
            }
            
            IAgendaFilterModel loadedFilter;
            try
            {
                loadedFilter = JsonConvert.DeserializeObject<TAgendaFilter>(databaseFilter.SettingsJson, Settings);
            }
            catch (Exception)
            {
                // When deserialization fails, the code falls back to the default filter, and
                // GetDefaultAgendaFilter inserts that default as a new entity.
                loadedFilter = await GetDefaultAgendaFilter(type, token);
            }
            
            // Runs for both the deserialized filter and the fallback filter. The no-row branch
            // above returns its default without this step.
            Mvx.IoCProvider.Resolve<IAgendaFilterProvider<TAgendaFilter>>().EnsureFilterSectionsInitialized((TAgendaFilter)loadedFilter);

            return loadedFilter;
        }

        private async Task<IAgendaFilterModel> GetDefaultAgendaFilter(FilterAgendaTypeEnum type, CancellationToken token)
        {
            var defaultFilter = Mvx.IoCProvider.Resolve<IAgendaFilterProvider<TAgendaFilter>>().CreateDefaultFilter(type);
            
            var configurationJson = JsonConvert.SerializeObject(defaultFilter, Settings);
            var databaseAgendaFilter = CreateAgendaFilterDatabaseObject(type, configurationJson);
            await InsertAgendaFilter(databaseAgendaFilter, token);

            return defaultFilter;
        }

        public async Task InsertOrUpdateAgendaFilter(TAgendaFilter agendaFilter, FilterAgendaTypeEnum type, CancellationToken token = default)
        {
            // Upsert keyed by agenda type: an existing row keeps its Guid, and only its
            // SettingsJson changes.
            var filter = await GetAgendaFilterDatabaseModelByAgendaType(type, token);
            var serializedFilter = JsonConvert.SerializeObject(agendaFilter, Settings);
            
            if (filter == null)
            {
              filter = CreateAgendaFilterDatabaseObject(type, serializedFilter);
              await InsertAgendaFilter(filter, token);
            }
            else
            {
              filter.SettingsJson = serializedFilter;
              await ExecuteAsync(() => UpdateEntity(filter), token);
            }

            // The cache is updated only after the database write completes, and it receives the
            // caller's model instance, not a deserialized copy.
            Mvx.IoCProvider.Resolve<IAgendaFilterCache>().UpdateAgendaFilter(type, agendaFilter);
        }

        private Task<AgendaFilter> GetAgendaFilterDatabaseModelByAgendaType(FilterAgendaTypeEnum type, CancellationToken token)
        {
            return ExecuteAsync(() => Repository.GetAgendaFilterByAgendaType(type), token);
        }

        private Task InsertAgendaFilter(AgendaFilter agendaFilter, CancellationToken token = default)
        {
            return ExecuteAsync(() => InsertEntity(agendaFilter), token);
        }

        private static AgendaFilter CreateAgendaFilterDatabaseObject(FilterAgendaTypeEnum type, string serializedFilter)
        {
            var agendaFilter = new AgendaFilter();
            // Every new entity gets a fresh Guid. AgendaType is the key the repository looks the
            // entity up by.
            agendaFilter.Guid = Guid.NewGuid();
            agendaFilter.SettingsJson = serializedFilter;
            agendaFilter.AgendaType = type;
            return agendaFilter;
        }
    }
}
