/*
 * Extends the section provider for transfer lists, with TEntity covariant. WithViewModel returns
 * the provider type, so calls can be chained.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.View
{
    public interface ITransferListSectionInfoProvider<out TEntity> : IListSectionInfoProvider
        where TEntity : class, IGuidSupport
    {
        ITransferListSectionInfoProvider<TEntity> WithViewModel(IItemTransferViewModel<TEntity> passedViewModel);
    }
}
