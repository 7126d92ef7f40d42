/*
 * Picks the cash-transaction liquidation service that matches a document type, resolving a closed
 * generic DocumentLiquidationByCashTransactionService from the MvvmCross IoC container. Each of
 * the five issued-side document types (issued invoice, corrective tax document, credit note, debit
 * note, advance invoice) is paired with its own liquidation type and with the receipt cash
 * transaction, item and numerical serie types. Received invoices are paired with their liquidation
 * type and the expense counterparts instead. The document-to-liquidation pairs are the same ones
 * held in DocumentLiquidationTypeResolver. Any other document type ends in an exception rather
 * than a default service.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DocumentLiquidationByCashTransactionServiceResolver
    {
        /// <summary>
        /// The branches compare types with exact equality, so a type derived from one of the listed
        /// documents matches nothing and reaches the throw at the end. TDocument is passed through
        /// as the first type argument, so the resolved service works on the caller's own document
        /// type.
        /// </summary>
        public IDocumentLiquidationByCashTransactionService<TDocument> GetDocumentLiquidationServiceTypeByEntityType
            <TDocument>()
            where TDocument : class, IDocumentWithLiquidations, new()
        {
            var documentType = typeof(TDocument);
            if (documentType == typeof(IssuedInvoice))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument, IssuedInvoiceLiquidation,
                            ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionNumericalSerie>>();
            }

            if (documentType == typeof(IssuedInvoiceCorrectiveTaxDocument))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument,
                            IssuedInvoiceCorrectiveTaxDocumentLiquidation, ReceiptCashTransaction,
                            ReceiptCashTransactionItem, ReceiptCashTransactionNumericalSerie>>();
            }

            if (documentType == typeof(IssuedInvoiceCreditNote))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument,
                            IssuedInvoiceCreditNoteLiquidation, ReceiptCashTransaction, ReceiptCashTransactionItem,
                            ReceiptCashTransactionNumericalSerie>>();
            }

            if (documentType == typeof(IssuedInvoiceDebitNote))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument, IssuedInvoiceDebitNoteLiquidation,
                            ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionNumericalSerie>>();
            }

            // Advance invoices are settled by receipts, like the other issued documents above, but
            // use their own liquidation type.
            if (documentType == typeof(AdvanceInvoice))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument, AdvanceInvoiceLiquidation,
                            ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionNumericalSerie>>();
            }

            // This is the only branch that uses the expense cash transaction, item and numerical
            // serie types; every branch above uses the receipt types.
            if (documentType == typeof(ReceivedInvoice))
            {
                return
                    Mvx.IoCProvider
                        .Resolve<DocumentLiquidationByCashTransactionService<TDocument, ReceivedInvoiceLiquidation,
                            ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionNumericalSerie>>();
            }

            // Reached for any unlisted type. The parameter name reported is "TDocument" and the
            // actual value is the requested type itself.
            throw new ArgumentOutOfRangeException(nameof(TDocument), typeof(TDocument), null);
        }
    }
}
