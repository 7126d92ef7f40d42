/*
 * Holds the shared logic for transfer-list sections. Items in the selected group go to a fixed
 * selected section; otherwise the subclass's GetItemHeaderInfo decides, and its title is wrapped
 * in a search caption while a keyword is set. The view model comes from WithViewModel or is
 * resolved lazily from the current top view model on first use, then kept.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using MvvmCross;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class TransferListSectionInfoProviderBase<TEntity> : ListSectionInfoProviderBase<TEntity>, ITransferListSectionInfoProvider<TEntity>
        where TEntity : class, IGuidSupport
    {
        private IItemTransferViewModel<TEntity> viewModel;

        /// <summary>
        /// Negative, so it differs from the -1 untitled section and from subclass ids such as
        /// character codes.
        /// </summary>
        private const int SelectedItemsSectionId = -2;

        protected abstract ListSectionInfo GetItemHeaderInfo(TEntity item);

        protected IItemTransferViewModel<TEntity> ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    // Resolution happens only once. If the top view model is not an
                    // IItemTransferViewModel of this entity type, the getter throws and tries
                    // again on the next access.
                    viewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopViewModel as IItemTransferViewModel<TEntity>;
                    if (viewModel == null)
                    {
                        throw new System.ArgumentNullException("View model can't be null!");
                    }
                }

                return viewModel;
            }
        }

        public ITransferListSectionInfoProvider<TEntity> WithViewModel(IItemTransferViewModel<TEntity> passedViewModel)
        {
            // Call this before sections are requested to skip resolution. It replaces any view
            // model already held but leaves cached headers in place.
            viewModel = passedViewModel;
            return this;
        }

        protected override ListSectionInfo GetHeaderInfo(TEntity item)
        {
            if (ViewModel.IsItemInSelectedItemGroup(item))
            {
                return ListSectionInfo.Create(SelectedItemsSectionId, SharedStrings.SelectedItems);
            }

            // The view model must also implement ISearchableViewModel or this cast throws.
            if (((ISearchableViewModel)ViewModel).SearchKeyword.IsNullOrWhiteSpace() == false)
            {
                var headerInfo = GetItemHeaderInfo(item);
                headerInfo.Title = string.Format(SharedStrings.SearchedItems, headerInfo.Title);
                return headerInfo;
            }

            return GetItemHeaderInfo(item);
        }
    }
}
