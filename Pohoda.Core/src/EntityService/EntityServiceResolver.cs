/*
 * Finds the document service for a document type known only at runtime. It rejects types that do
 * not implement IDocument, closes IDocumentService<> over the type and resolves that from the
 * MvvmCross container. The result is returned as the non-generic IDocumentService, and the method
 * throws if the resolved object is not one.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.EntityService
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EntityServiceResolver
    {
        public IDocumentService ResolveDocumentService(Type documentType)
        {
            if (!typeof(IDocument).IsAssignableFrom(documentType))
            {
                throw new Exception("Document type has to be type of IDocument");
            }

            var documentServiceType = typeof(IDocumentService<>).MakeGenericType(documentType);
            var resolvedService = Mvx.IoCProvider.Resolve(documentServiceType);

            if (resolvedService is IDocumentService result)
            {
                return result;
            }

            throw new Exception("Resolved service is not IEntityService");
        }
    }
}
