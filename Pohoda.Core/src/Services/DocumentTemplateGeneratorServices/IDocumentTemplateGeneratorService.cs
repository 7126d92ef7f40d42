/*
 * Builds documents from a DocumentTemplate. Instantiating one returns the new document with a
 * dictionary from old to new GUIDs, while creating several returns a list wrapped in a
 * CommonOperationResult and accepts a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    public interface IDocumentTemplateGeneratorService<TDocument> where TDocument : IDocument
    {
        UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel);

        Task<(TDocument document, Dictionary<Guid, Guid> oldToNewGuidDictionary)>
            InstantiateDocumentFromTemplate(DocumentTemplate template);

        Task<CommonOperationResult<List<TDocument>>> CreateDocumentsFromDocumentTemplate(DocumentTemplate template,
            CancellationToken token);
    }
}
