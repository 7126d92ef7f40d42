/*
 * Base delete service for documents. The deletion description puts the document number into a
 * title supplied by each subclass. The delete check adds an item template rights check once the
 * base check has passed.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.ViewModelServices;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public abstract class DocumentDeleteService<TDocument> : EntityDeleteServiceBase<TDocument>
        where TDocument : class, IDocument, new()
    {
        /// <summary>
        /// DeletedEntityTitle is used as the format string, so the document number fills its first
        /// placeholder.
        /// </summary>
        protected sealed override string DeletedEntityDescription => string.Format(DeletedEntityTitle, Entity.DocumentNumber); //description of deleted entity

        protected abstract string DeletedEntityTitle { get; }

        protected override async System.Threading.Tasks.Task<bool> CanDeleteEntity()
        {
            bool res = await base.CanDeleteEntity();

            if (res)
            {
                IDocumentViewModelService<TDocument> documentViewModelService = Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>();
                // Only reached when the base check allowed deletion, so a failing base check never
                // triggers the item template rights check.
                res = await documentViewModelService.CheckIfCanDeleteDocumentAccordingToRightsForItemTemplates(Entity);
            }

            return res;
        }
    }
}
