using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.ViewModelServices
{
    /// <summary>
    /// Slouží pro provádění různých kontrol v souvislosti s dokladem
    /// </summary>
    public interface IDocumentViewModelService<TDocument>
        where TDocument : IDocument, new()
    {
        /// <summary>
        /// Informuje o tom, zda dokumenty umí definovat hodnotu platby jako "vyberte si"
        /// </summary>
        bool IsNotSelectedPaymentTypeSupported { get; }

        /// <summary>
        /// Informuje o tom, zda platba je podporována na základě občanské verze
        /// </summary>
        bool IsPaymentTypeAllowed(PaymentType paymentType);

        /// <summary>
        /// This overload takes a payment type that stands for "not selected". See
        /// IsNotSelectedPaymentTypeSupported.
        /// </summary>
        List<PaymentType> GetPaymentTypes(Guid? documentPaymentTypeGuid, PaymentType notSelectedPaymentType);

        List<PaymentType> GetPaymentTypes(Guid? documentPaymentTypeGuid);

        /// <summary>
        /// Vrací informaci, zda doklad, který byl editovaný či mazaný je již smazaný a tedy zda není na detail stránce něco prováděno
        /// </summary>
        Task<bool> CheckIfDocumentExistAndUserHasAccess(Guid documentId, CancellationToken token = default);
        
        /// <summary>
        /// Vrací informaci, zda doklad, který byl editovaný či mazaný je již smazaný a tedy zda není na detail stránce něco prováděno
        /// </summary>
        Task<bool> CheckIfDocumentExistAndUserHasAccess(TDocument document, CancellationToken token = default);

        /// <summary>
        /// Deletion is checked against the rights for the document's item templates.
        /// </summary>
        Task<bool> CheckIfCanDeleteDocumentAccordingToRightsForItemTemplates(TDocument document);

        /// <summary>
        /// Same as the delete check, but for editing.
        /// </summary>
        Task<bool> CheckIfCanEditDocumentAccordingToRightsForItemTemplates(TDocument document);
        
        /// <summary>
        /// Handles document print result and synchronize changes which was done after print event
        /// </summary>
        Task SyncEntityAfterPrint(TDocument document, DocumentPrintProcessingResult<TDocument> documentPrintProcessingResult);

        /// <summary>
        /// Returns a handler meant for a using block around work tied to the view model.
        /// </summary>
        UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel);

        /// <summary>
        /// Same sync as the next method, with a progress indicator shown. It takes both the current
        /// and the original document.
        /// </summary>
        Task SynchronizeRelatedEntitiesFromApiWithProgressIndicatorAsync(TDocument document, TDocument originalDocument);

        Task SynchronizeRelatedEntitiesFromApiAsync(TDocument document, TDocument originalDocument);
    }
}
