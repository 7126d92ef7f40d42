/*
 * Keeps one filter model per agenda type in memory. InitializeAgendaFilterByAgendaTypeDictionary
 * fills the cache. For each enum value except Unknown, it asks the resolver for the model type,
 * resolves the matching generic filter service from the IoC container and awaits that service's
 * load. Agendas with no registered service get no entry. Callers then get either a JSON deep copy
 * or the cached instance itself, and UpdateAgendaFilter replaces an entry. Both getters throw
 * KeyNotFoundException for an agenda with no entry, so initialization must run first.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Services;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Newtonsoft.Json;
using MvvmCross;
using System;
using System.Collections.Generic;
using Pohoda.Core.Util;
using System.Threading.Tasks;
using Velsara.Common.Util;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Filters
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AgendaFilterCache : IAgendaFilterCache
    {
        private Dictionary<FilterAgendaTypeEnum, IAgendaFilterModel> agendaFilterByAgendaType;

        /// <summary>
        /// Creates the dictionary on first access, so callers never see a null map.
        /// </summary>
        private Dictionary<FilterAgendaTypeEnum, IAgendaFilterModel> AgendaFilterByAgendaType
        {
            get
            {
                if (agendaFilterByAgendaType == null)
                {
                    agendaFilterByAgendaType = new Dictionary<FilterAgendaTypeEnum, IAgendaFilterModel>();
                }
                return agendaFilterByAgendaType;
            }
        }

        public async Task InitializeAgendaFilterByAgendaTypeDictionary()
        {
            // Clearing first makes a re-run drop every earlier entry, including those set through
            // UpdateAgendaFilter.
            AgendaFilterByAgendaType.Clear();
            var resolver = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>();
            var agendaTypes = EnumHelper.GetEnumValuesAsList<FilterAgendaTypeEnum>();
            agendaTypes.Remove(FilterAgendaTypeEnum.Unknown); // nepotřebuju

            foreach (FilterAgendaTypeEnum agendaType in agendaTypes)
            {
                var filterModelType = resolver.GetAgendaFilterTypeByAgendaType(agendaType);
                // Closes the open generic service interface over the resolved model type, so the
                // lookup key is the concrete service interface for that agenda.
                var agendaFilterServiceType = typeof(IAgendaFilterService<>).MakeGenericType(filterModelType);
                if (Mvx.IoCProvider.TryResolve(agendaFilterServiceType, out object agendaFilterServiceBase))
                {
                    // The non-generic interface lets the load be called without knowing the model
                    // type at compile time.
                    var agendaFilterService = (IAgendaFilterService)agendaFilterServiceBase;
                    AgendaFilterByAgendaType[agendaType] = await agendaFilterService.GetAgendaFilterByAgendaType(agendaType);
                }
            }
        }

        /// <summary>
        /// Returns an independent copy made by serializing and deserializing with the shared
        /// settings, so edits by the caller never reach the cached model. Null members are omitted
        /// from the JSON and so keep the defaults of a fresh TAgendaFilter.
        /// </summary>
        public TAgendaFilter GetAgendaFilterByAgendaType<TAgendaFilter>(FilterAgendaTypeEnum agendaType) where TAgendaFilter : IAgendaFilterModel
        {
            // deserializace musi být, klíče budou mít nastavené hodnotu null i když cachujeme hodnotu from db with some value
            var returnAgendaFilter = JsonConvert.SerializeObject(AgendaFilterByAgendaType[agendaType], NewtonsoftJsonSerializerSettings.Settings);
            return JsonConvert.DeserializeObject<TAgendaFilter>(returnAgendaFilter, NewtonsoftJsonSerializerSettings.Settings);
        }

        /// <summary>
        /// Returns the shared cached instance, so caller changes alter the cache directly; the cast
        /// throws InvalidCastException when the stored model is not a TAgendaFilter.
        /// </summary>
        public TAgendaFilter GetCachedAgendaFilterByAgendaType<TAgendaFilter>(FilterAgendaTypeEnum agendaType) where TAgendaFilter : IAgendaFilterModel
        {
            var returnAgendaFilter = AgendaFilterByAgendaType[agendaType];
            return (TAgendaFilter)returnAgendaFilter;
        }

        public void UpdateAgendaFilter(FilterAgendaTypeEnum agendaType, IAgendaFilterModel filterModel)
        {
            // Adds or overwrites the entry without copying, so the caller's object itself becomes
            // the cached model.
            AgendaFilterByAgendaType[agendaType] = filterModel;
        }
    }
}
