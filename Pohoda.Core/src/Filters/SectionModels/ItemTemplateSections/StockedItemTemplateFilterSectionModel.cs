/*
 * A single stock-display flag whose default state depends on the transfer agenda type that the
 * current top parent view model's type resolves to.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class StockedItemTemplateFilterSectionModel : FilterSectionModelBase
    {
        private bool showStockedItemTemplate;
        public bool ShowStockedItemTemplate
        {
            get => showStockedItemTemplate;
            set
            {
                if (showStockedItemTemplate == value)
                {
                    return;
                }

                showStockedItemTemplate = value;
                RaisePropertyChanged(() => ShowStockedItemTemplate);
            }
        }

        public override bool IsDefault()
        {
            // Both services are resolved and the parent is looked up on every call, so the result
            // follows whichever parent is on top at that moment.
            var parentViewModel = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel();
            var parentViewModelType = parentViewModel.GetType();
            var transferAgendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetItemTemplateTransferAgendaTypeByParentViewModelType(parentViewModelType);

            // For these four agenda types, the default is the flag turned off; for example, under
            // ItemTemplateTransferForReceivedOrder, ShowStockedItemTemplate false is default. Any
            // other agenda type needs the flag turned on.
            if (transferAgendaType.In(
                    FilterAgendaTypeEnum.ItemTemplateTransferForAdvanceInvoice,
                    FilterAgendaTypeEnum.ItemTemplateTransferForReceivedOrder,
                    FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction,
                    FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice))
            {
                return !ShowStockedItemTemplate;
            }

            return ShowStockedItemTemplate;
        }

        /// <summary>
        /// Empty equals default, so it also depends on the current parent.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
