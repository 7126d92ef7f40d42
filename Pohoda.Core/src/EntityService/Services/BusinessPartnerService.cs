/*
 * Business partner service built on the filterable base. It adds a duplicate-number check, a
 * relation check and single-field lookups by partner Guid. The relation check first asks the base
 * class, then walks every document type from EntityTypeProvider and asks that type's document
 * service whether any document references the partner, stopping at the first hit. The lookups pass
 * the repository call to ExecuteAsync, so they run as cancellable tasks.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository.Repositories;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services
{
    public class BusinessPartnerService 
        : FilterableEntityServiceBase<BusinessPartner, BusinessPartnerRepository, BusinessPartnerAgendaFilterModel>
    {
        public Task<bool> ExistBusinessPartnerWithSameNumberAsync(BusinessPartner businessPartner, CancellationToken token = default)
        {
            return ExecuteAsync(() => 
            {
                // A null partner, or a partner with an empty number, is never reported as a
                // duplicate.
                if (businessPartner == null || businessPartner.Number.IsNullOrEmpty())
                {
                    return false;
                }

                // Counts non-deleted partners with the same number but a different Guid, so the
                // partner being edited does not match itself. For example, editing partner A with
                // number 100 while partner B also has 100 returns true.
                return Repository.GetQuery().WhereNotDeleted().Count(x => x.Number == businessPartner.Number && x.Guid != businessPartner.Guid) > 0;
            }, token);
        }

        public override bool HasRelationToOtherEntities(BusinessPartner entity)
        {
            if (base.HasRelationToOtherEntities(entity))
            {
                return true;
            }

            // The provider is resolved once per call, while the resolver is resolved again on each
            // loop pass.
            foreach(var documentType in Mvx.IoCProvider.Resolve<EntityTypeProvider>().GetDocumentTypes())
            {
                if (Mvx.IoCProvider.Resolve<EntityServiceResolver>().ResolveDocumentService(documentType).ExistsDocumentWithRelationToBusinessPartner(entity.Guid))
                {
                    return true;
                }
            }

            return false;
        }

        public Task<string> GetBusinessPartnerNumber(Guid businessPartnerGuid, CancellationToken token = default) 
        {
            return ExecuteAsync(() => Repository.LoadBusinessPartnerNumber(businessPartnerGuid), token);
        }

        public Task<string> GetBusinessPartnerContract(Guid businessPartnerGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.LoadBusinessPartnerContract(businessPartnerGuid), token);
        }

        public Task<DocumentVariableSymbolSourceEnum> GetBusinessPartnerVariableSymbolSource(Guid businessPartnerGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.LoadBusinessPartnerVariableSymbolSource(businessPartnerGuid), token);
        }

        public Task<int?> GetBusinessPartnerDueDateLimit(Guid businessPartnerGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.LoadBusinessPartnerDueDateLimit(businessPartnerGuid), token);
        }        
    }
}
