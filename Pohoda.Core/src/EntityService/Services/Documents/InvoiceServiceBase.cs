/*
 * Abstract layer for invoice services that adds no members of its own. It narrows the document
 * type so that it must also implement IDocumentSymbols, and keeps all liquidation and
 * variable-symbol behaviour from DocumentWithLiquidationsService unchanged.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using JetBrains.Annotations;
using MvvmCross;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    /// <summary>
    /// The JetBrains UsedImplicitly attribute with WithMembers tells code analysis that the class
    /// and its members are in use even without visible references.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class
        InvoiceServiceBase<TDocument, TDocumentItem, TLiquidation, TDocumentRepository, TLiquidationRepository,
                TDocumentWithLiquidationAgendaFilterModel>
            : DocumentWithLiquidationsService<TDocument, TDocumentItem, TLiquidation, TDocumentRepository,
                TLiquidationRepository, TDocumentWithLiquidationAgendaFilterModel>
        where TDocument : DocumentWithLiquidations<TDocumentItem>, IDocumentSymbols, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
        where TDocumentRepository : AccountableDocumentRepositoryBase<TDocument,
            TDocumentWithLiquidationAgendaFilterModel>, new()
        where TLiquidationRepository : LiquidationRepositoryBase<TLiquidation>
        where TDocumentWithLiquidationAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
    }
}
