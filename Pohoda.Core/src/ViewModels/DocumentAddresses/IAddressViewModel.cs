/*
 * An editable address detail over a TEntity address. It has an IsAresBusy flag, a read-only
 * ZipFormat flag, error texts keyed by string and an awaitable property change notification.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public interface IAddressViewModel<TEntity> : IEditableDetailViewModel
        where TEntity : class, IDocumentAddress
    {
        TEntity Data { get;set; }
        
        bool IsAresBusy { get; set; }

        bool ZipFormat { get; }

        Task RaisePropertyChanged(string property);

        Dictionary<string, string> Errors { get; set; }
    }
}
