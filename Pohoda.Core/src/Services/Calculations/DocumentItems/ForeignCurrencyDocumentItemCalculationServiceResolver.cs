/*
 * Maps a document type to the service that computes its items' foreign-currency unit prices, and
 * resolves that service from the MvvmCross container. The map is built on first use and keyed by
 * exact type, so a subclass of a listed document type is not found. ExpenseCashTransaction gets
 * the variant that ignores selling prices for rounding, while the other eleven listed types get
 * the standard service.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class ForeignCurrencyDocumentItemCalculationServiceResolver
    {
        private Dictionary<Type, Type> documentForeignCalculationServiceTypeByEntityType;

        private Dictionary<Type, Type> DocumentForeignCalculationServiceTypeByEntityType
            => documentForeignCalculationServiceTypeByEntityType
                ?? (documentForeignCalculationServiceTypeByEntityType = new Dictionary<Type, Type>
                    {
                        { typeof(IssuedInvoice), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(IssuedInvoiceCorrectiveTaxDocument), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(IssuedInvoiceCreditNote), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(IssuedInvoiceDebitNote), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(AdvanceInvoice), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(IssueSlip), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(ReceivedOrder), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(ReceiptCashTransaction), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(ExpenseCashTransaction), typeof(ForeignCurrencyDocumentItemCalculationServiceWithoutSellingPrice) },
                        { typeof(SaleVoucher), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(IssuedOffer), typeof(ForeignCurrencyDocumentItemCalculationService) },
                        { typeof(ReceivedInvoice), typeof(ForeignCurrencyDocumentItemCalculationService) }
                    });

        /// <summary>
        /// Throws KeyNotFoundException for an unmapped type. Each call resolves the service anew
        /// from the container; the base item calculation service caches what it gets.
        /// </summary>
        public IForeignCurrencyDocumentItemCalculationService GetDocumentForeignCalculationServiceTypeByEntityTypeByDocumentType(Type documentType)
        {
            if (!DocumentForeignCalculationServiceTypeByEntityType.TryGetValue(documentType, out var serviceType))
            {
                throw new KeyNotFoundException($"Key for value {documentType} was not found.");
            }

            var service = Mvx.IoCProvider.Resolve(serviceType);

            // A mapped type that resolves to an object not implementing the interface throws an
            // exception.
            if (!(service is IForeignCurrencyDocumentItemCalculationService itemTemplatePriceDocumentService))
            {
                throw new Exception(
                    $"Unexpected type of service. Expected: IItemTemplatePriceDocumentService, actual: {service.GetType().Name}");
            }

            return itemTemplatePriceDocumentService;
        }
    }
}
