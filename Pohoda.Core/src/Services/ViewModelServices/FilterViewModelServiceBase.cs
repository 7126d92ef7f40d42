/*
 * Base class shared by the filter view model services. It resolves the navigation service and the
 * agenda type resolver lazily from the IoC container, and maps list view model types and filter
 * model types to agenda types. GetAgendaFilterModelByAgendaType reads a filter model from the
 * agenda filter cache, narrowing the two transfer agendas by the top parent view model.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Services.ViewModelServices
{
    public abstract class FilterViewModelServiceBase
    {
        /// <summary>
        /// Both backing fields are filled on first access to their property and reused afterwards.
        /// </summary>
        private IMvxNavigationService navigationService;

        public IMvxNavigationService NavigationService =>
            navigationService ?? (navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>());

        private IFilterAgendaTypeResolver filterAgendaTypeResolver;

        protected IFilterAgendaTypeResolver FilterAgendaTypeResolver => filterAgendaTypeResolver ?? (filterAgendaTypeResolver = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>());

        protected FilterAgendaTypeEnum GetAgendaType(Type type)
        {
            return FilterAgendaTypeResolver.GetAgendaTypeByListViewModelType(type);
        }

        /// <summary>
        /// Finds the agenda type for the requested filter model type and returns the cached filter
        /// for that agenda type.
        /// </summary>
        public TFilterModel GetAgendaFilterModelByAgendaType<TFilterModel>()
            where TFilterModel : IAgendaFilterModel
        {
            Type filterModelType = typeof(TFilterModel);
            FilterAgendaTypeEnum filterAgendaTypeEnum = FilterAgendaTypeResolver.GetAgendaTypeByAgendaFilterType(filterModelType);

            // Ordinary agendas are looked up directly; only ItemTemplateTransfer and
            // RegistrationNumberTransfer continue below.
            if (filterAgendaTypeEnum.NotIn(FilterAgendaTypeEnum.ItemTemplateTransfer, FilterAgendaTypeEnum.RegistrationNumberTransfer))
            {
                return Mvx.IoCProvider
                    .Resolve<IAgendaFilterCache>()
                    .GetAgendaFilterByAgendaType<TFilterModel>(filterAgendaTypeEnum);
            }

            IParentViewModel parentViewModel = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel();
            // Transfer agendas are narrowed to the variant for the top parent view model's type.
            // With no parent, the general transfer agenda type is used for the lookup.
            if (parentViewModel != null)
            {
                filterAgendaTypeEnum = filterAgendaTypeEnum == FilterAgendaTypeEnum.ItemTemplateTransfer
                    ? FilterAgendaTypeResolver.GetItemTemplateTransferAgendaTypeByParentViewModelType(parentViewModel.GetType())
                    : FilterAgendaTypeResolver.GetRegistrationNumberTransferAgendaTypeByParentViewModelType(parentViewModel.GetType());
            }

            return Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<TFilterModel>(filterAgendaTypeEnum);
        }
    }
}
