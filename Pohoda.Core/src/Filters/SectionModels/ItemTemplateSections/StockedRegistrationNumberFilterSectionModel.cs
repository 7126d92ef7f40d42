/*
 * A single flag for showing stocked registration numbers, whose default state depends on the
 * transfer agenda type that the current top parent view model's type resolves to.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class StockedRegistrationNumberFilterSectionModel : FilterSectionModelBase
    {
        private bool showStockedRegistrationNumber;
        public bool ShowStockedRegistrationNumber
        {
            get => showStockedRegistrationNumber;
            set
            {
                if (showStockedRegistrationNumber == value)
                {
                    return;
                }

                showStockedRegistrationNumber = value;
                RaisePropertyChanged(() => ShowStockedRegistrationNumber);
            }
        }

        public override bool IsDefault()
        {
            // Services and the parent are resolved on each call, so the answer can change when a
            // different parent is on top.
            var parentViewModel = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel();
            var parentViewModelType = parentViewModel.GetType();
            var transferAgendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetRegistrationNumberTransferAgendaTypeByParentViewModelType(parentViewModelType);

            // For these three agenda types, the default is the flag turned off; for example, under
            // RegistrationNumberTransferForReceivedInvoice, ShowStockedRegistrationNumber false is
            // default. Any other agenda type needs the flag turned on.
            if (transferAgendaType.In(
                                  FilterAgendaTypeEnum.RegistrationNumberTransferForExpenseCashTransaction,
                                  FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedOrder,
                                  FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedInvoice))
            {
                return !ShowStockedRegistrationNumber;
            }

            return ShowStockedRegistrationNumber;
        }

        /// <summary>
        /// Empty equals default, so it also depends on the current parent.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
