/*
 * Drives warehouse navigation for the item template transfer agenda filter. The agenda type is
 * computed on each read: with no top parent view model it is ItemTemplateTransfer, otherwise the
 * resolver maps the parent view model's runtime type to an agenda type.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using MvvmCross;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Components.Warehouses
{
    public class ItemTemplateTransferWarehouseNavigation : ItemTransferWarehouseNavigationBase<ItemTemplateTransferAgendaFilterModel>
    {
        protected override FilterAgendaTypeEnum AgendaType =>
            Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel() is not { } parentViewModel
                ? FilterAgendaTypeEnum.ItemTemplateTransfer
                : Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>()
                    .TryGetItemTemplateTransferAgendaTypeByParentViewModelType(parentViewModel.GetType());
    }
}
