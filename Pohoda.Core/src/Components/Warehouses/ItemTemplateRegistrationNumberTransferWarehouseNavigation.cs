/*
 * Drives warehouse navigation for the registration number transfer agenda filter. The agenda type
 * is computed on each read: with no top parent view model it is RegistrationNumberTransfer,
 * otherwise the resolver maps the parent view model's type. Which filter is read and saved
 * therefore follows the current parent.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using MvvmCross;

namespace Pohoda.Core.Components.Warehouses
{
    public class ItemTemplateRegistrationNumberTransferWarehouseNavigation
        : ItemTransferWarehouseNavigationBase<RegistrationNumberTransferAgendaFilterModel>
    {
        protected override FilterAgendaTypeEnum AgendaType =>
            Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel() is not { } parentViewModel
                ? FilterAgendaTypeEnum.RegistrationNumberTransfer
                : Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>()
                    .TryGetRegistrationNumberTransferAgendaTypeByParentViewModelType(parentViewModel.GetType());
    }
}
