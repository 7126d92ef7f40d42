/*
 * Offers a selling-price picker for an amount filter section and keeps the chosen price's Guid in
 * the section's filter model. SetSellingPrices loads the list through a provider that is resolved
 * lazily from the IoC container. Assigning the list re-selects the entry that matches the filter's
 * stored id, and the provider picks a default only when that leaves no real selection. Selecting a
 * price writes its Guid back to Filter.SellingPriceId. The picker shows only when
 * HasSomeItemTemplateFromPh is set and the top parent view model maps to neither of two excluded
 * transfer agenda types.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Services;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class AmountFilterSectionViewModel : FilterSectionViewModelBase<AmountFilterSectionModelBase>
    {
        private ISellingPriceFilterComboItemsProvider sellingPriceFilterComboItemsProvider;
        private bool hasSomeItemTemplateFromPh;
        private List<SellingPrice> sellingPrices;
        private SellingPrice selectedSellingPrice;

        public ISellingPriceFilterComboItemsProvider SellingPriceFilterComboItemsProvider
        {
            // Resolved on first access and cached in the field, so later reads reuse the same
            // provider instance.
            get => sellingPriceFilterComboItemsProvider ??
                   (sellingPriceFilterComboItemsProvider = Mvx.IoCProvider.Resolve<ISellingPriceFilterComboItemsProvider>());
        }

        public bool HasSomeItemTemplateFromPh
        {
            get => hasSomeItemTemplateFromPh;
            set
            {
                hasSomeItemTemplateFromPh = value;
                // Visibility depends on this flag, so the dependent IsSellingPriceVisible is
                // notified and this property itself is not.
                RaisePropertyChanged(nameof(IsSellingPriceVisible));
            }
        }

        /// <summary>
        /// The short-circuit skips the IoC lookups when the flag is false; otherwise each read runs
        /// GetAgendaType up to twice.
        /// </summary>
        public bool IsSellingPriceVisible => HasSomeItemTemplateFromPh 
                                             && GetAgendaType() != FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction 
                                             && GetAgendaType() != FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice;

        public List<SellingPrice> SellingPrices
        {
            get => sellingPrices;
            set
            {
                if (sellingPrices == value)
                {
                    return;
                }

                sellingPrices = value;
                RaisePropertyChanged(nameof(SellingPrices));
                // Re-derives the selection from the filter's stored id, so a saved filter keeps
                // its price after the list is replaced. When no entry matches, the selection
                // becomes null, which also clears Filter.SellingPriceId unless the selection was
                // already null.
                SelectedSellingPrice = GetSelectedSellingPrice(Filter.SellingPriceId);
            }
        }

        public SellingPrice SelectedSellingPrice
        {
            get => selectedSellingPrice;
            set
            {
                if (selectedSellingPrice == value)
                {
                    return;
                }

                selectedSellingPrice = value;
                RaisePropertyChanged(nameof(SelectedSellingPrice));
                // An entry whose Guid is empty, or no selection at all, leaves the filter id null.
                Filter.SellingPriceId = SelectedSellingPrice?.Guid.NullIfEmpty();
            }
        }

        public async Task SetSellingPrices()
        {
            SellingPrices = await SellingPriceFilterComboItemsProvider.GetSellingPrices();
            // A selection restored from the filter with a non-empty Guid is kept. Only a missing
            // or empty-Guid selection falls back to the provider's choice.
            if (SelectedSellingPrice != null && SelectedSellingPrice.Guid != Guid.Empty)
            {
                return;
            }

            SelectedSellingPrice = SellingPriceFilterComboItemsProvider.GetSelectedSellingPrice(SellingPrices);
        }

        private SellingPrice GetSelectedSellingPrice(Guid? sellingPriceGuid)
        {
            sellingPriceGuid = sellingPriceGuid.EmptyIfNull();
            // Returns null while SellingPrices is unset or when no entry's Guid equals the
            // normalized id.
            return SellingPrices?.FirstOrDefault(c => c.Guid == sellingPriceGuid);
        }

        private FilterAgendaTypeEnum GetAgendaType()
        {
            // Resolves the top parent view model on every call and maps its runtime type to an
            // item-template-transfer agenda type.
            var parentViewModel = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel();
            var parentViewModelType = parentViewModel.GetType();
            var agendaType = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetItemTemplateTransferAgendaTypeByParentViewModelType(parentViewModelType);
            return agendaType;
        }
    }
}
