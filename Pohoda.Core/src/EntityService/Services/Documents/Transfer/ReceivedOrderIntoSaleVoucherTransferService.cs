/*
 * Links received orders to sale vouchers. Order-side relations come from the base class's
 * ReceivedOrderRepository, and voucher-side relations come from a SaleVoucherRepository cached in
 * this class. A match sets HasRelationToSaleVoucher on the order or HasRelationToReceivedOrder on
 * the voucher.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.Documents;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class ReceivedOrderIntoSaleVoucherTransferService :
        ReceivedOrderIntoDocumentTransferServiceBase<SaleVoucher, SaleVoucherItem>
    {
        /// <summary>
        /// Kept here because the base class holds no sale voucher repository. It stays null until
        /// the property below resolves it from the MvvmCross container on first read.
        /// </summary>
        private SaleVoucherRepository saleVoucherRepository;

        protected SaleVoucherRepository SaleVoucherRepository
        {
            get =>
                this.saleVoucherRepository ??
                (this.saleVoucherRepository = Mvx.IoCProvider.Resolve<SaleVoucherRepository>());
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds)
        {
            return this.ReceivedOrderRepository.LoadRelationsToSaleVoucher(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            return this.SaleVoucherRepository.LoadRelationsToReceivedOrder(targetDocumentIds);
        }

        protected override void SetHasRelationToTargetDocument(ReceivedOrder receivedOrder)
        {
            receivedOrder.HasRelationToSaleVoucher = true;
        }

        protected override void SetHasRelationToSourceDocument(SaleVoucher saleVoucher)
        {
            saleVoucher.HasRelationToReceivedOrder = true;
        }
    }
}
