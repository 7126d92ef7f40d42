/*
 * Liquidation client for issued-invoice debit notes. It hands DocumentLiquidationApiClientBase the
 * debit-note DTOs for its inherited operations. Four overrides cover the modified list, put,
 * delete and the by-document list. Each returns a new instance on every call, so requests never
 * share state.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations.Dto;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.InvoiceDebitNoteLiquidations
{
    public class InvoiceDebitNoteLiquidationApiClient : DocumentLiquidationApiClientBase<IssuedInvoiceDebitNoteLiquidation>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedInvoiceDebitNoteLiquidation> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedInvoiceDebitNoteLiquidationRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedInvoiceDebitNoteLiquidation> CreatePutEntityRequestDtoInstance()
        {
            return new PutInvoiceDebitNoteLiquidationRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteInvoiceDebitNoteLiquidationRequestDto();
        }

        /// <summary>
        /// The base DTO type is qualified because Liquidations.Dto is not imported in this file.
        /// </summary>
        protected override Documents.Liquidations.Dto.GetDocumentLiquidationListByDocumentGuidRequestDtoBase<IssuedInvoiceDebitNoteLiquidation>
            CreateGetDocumentLiquidationListByDocumentGuidRequestDtoInstance()
        {
            return new GetInvoiceDebitNoteLiquidationListByDocumentGuidRequestDto();
        }
    }
}
