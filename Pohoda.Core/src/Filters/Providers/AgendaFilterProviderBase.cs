/*
 * Builds default agenda filter models. The public CreateDefaultFilter first resolves the agenda
 * type. It then creates a model whose paging starts at the first 100 rows and passes it through
 * the virtual overload, which subclasses extend to fill missing sections. Finally it marks the
 * status Default, unless DoWithoutFilterStatus was called earlier. EnsureFilterSectionsInitialized
 * reuses only the virtual overload on an existing filter, so paging and status already set on it
 * are kept.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.Providers
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class AgendaFilterProviderBase<TFilterModel> : IAgendaFilterProvider<TFilterModel>
        where TFilterModel : AgendaFilterModelBase, new()
    {
        /// <summary>
        /// Nothing in this class sets the flag back to true, so after DoWithoutFilterStatus this
        /// instance never stamps a status again.
        /// </summary>
        private bool shouldSetAgendaFilterStatus = true;

        /// <summary>
        /// Returns the same instance, so the call can be chained directly before
        /// CreateDefaultFilter.
        /// </summary>
        public IAgendaFilterProvider<TFilterModel> DoWithoutFilterStatus()
        {
            shouldSetAgendaFilterStatus = false;

            return this;
        }

        public TFilterModel CreateDefaultFilter(FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            agendaType = GetDefaultAgendaTypeIfNotSpecified(agendaType);

            var filter = new TFilterModel()
            {
                PagingInfo = new PagingInfo()
                {
                    SkipCount = 0,
                    TakeCount = 100
                }
            };

            // The model already has PagingInfo here, so the base overload's paging branch is
            // skipped on this path.
            filter = CreateDefaultFilter(filter, agendaType);

            SetAgendaFilterStatus(filter);

            return filter;
        }

        /// <summary>
        /// For an Unknown type, the resolver maps the filter model's own CLR type to an agenda
        /// type. Any other value is returned as given.
        /// </summary>
        protected virtual FilterAgendaTypeEnum GetDefaultAgendaTypeIfNotSpecified(FilterAgendaTypeEnum agendaType)
        {
            if(agendaType != FilterAgendaTypeEnum.Unknown)
            {
                return agendaType;
            }

            return Mvx
                .IoCProvider
                .Resolve<IFilterAgendaTypeResolver>()
                .GetAgendaTypeByAgendaFilterType(typeof(TFilterModel));
        }

        /// <summary>
        /// Runs with agendaType left at Unknown and does not touch AgendaFilterStatus.
        /// </summary>
        public TFilterModel EnsureFilterSectionsInitialized(TFilterModel filter)
            => CreateDefaultFilter(filter);

        /// <summary>
        /// Fills only missing paging (skip 0, take 100) and returns the same instance it was given.
        /// Overrides call this first and then add their own sections.
        /// </summary>
        protected virtual TFilterModel CreateDefaultFilter(TFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            if (filter.PagingInfo is null)
                filter.PagingInfo = new PagingInfo()
                {
                    SkipCount = 0,
                    TakeCount = 100
                };

            return filter;
        }

        private void SetAgendaFilterStatus(TFilterModel filterModel)
        {
            if (shouldSetAgendaFilterStatus)
            {
                filterModel.AgendaFilterStatus = AgendaFilterStatusEnum.Default;
            }
        }
    }
}
