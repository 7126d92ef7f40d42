/*
 * Provides fixed lists of entity types, one for each handling the sync code applies: separate
 * partial sync of changes and deletes, last-row-id-key tracking, replacing all entities, checked
 * user rights, and document types that add item-template quantity. Each list is a lazy iterator
 * that reads the AppFeatureDetection flags as it is enumerated. A type whose feature is off is
 * therefore left out, and the flags are read anew each time the sequence is walked rather than
 * when the method is called. Several types appear in more than one list.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Providers
{
    /// <summary>
    /// Holds no state, so the single shared instance recomputes every list on each enumeration.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EntityTypeProvider
    {
        /// <summary>
        /// Yields (type, filter) pairs, where an empty filter means none. It starts with every type
        /// from GetDocumentTypes, so changes to that list show up here too.
        /// SaleVoucherNumericalSerie can appear three times with different filters, so a dictionary
        /// keyed on Type alone would collide.
        /// </summary>
        public IEnumerable<(Type Type, string MethodFilterParameter)> GetEntityTypesWithSeparatedPartialSyncOfChangesAndDeletes()
        {
            foreach (Type documentType in GetDocumentTypes())
            {
                yield return (documentType, MethodFilterParameter: string.Empty);
            }

            yield return (typeof(ItemTemplate), MethodFilterParameter: String.Empty);
            yield return (typeof(RegistrationNumber), MethodFilterParameter: String.Empty);

            // sync from .210.1 to fix IS20-436
            yield return (typeof(BusinessPartner), MethodFilterParameter: String.Empty);

            // sync from .210.1 to fix IS20-438
            yield return (typeof(DeliveryAddress), MethodFilterParameter: String.Empty);

            yield return (typeof(SellingPrice), MethodFilterParameter: String.Empty);

            yield return (typeof(IssuedInvoiceLiquidation), MethodFilterParameter: String.Empty);

            // The same flag is tested again further down so each numerical serie entry comes after
            // the liquidation entries rather than next to its own liquidation.
            if (AppFeatureDetection.IsAdvanceInvoiceSupported)
            {
                yield return (typeof(AdvanceInvoiceLiquidation), MethodFilterParameter: String.Empty);
            }

            yield return (typeof(IssuedInvoiceNumericalSerie), MethodFilterParameter: String.Empty);

            if (AppFeatureDetection.IsAdvanceInvoiceSupported)
            {
                yield return (typeof(AdvanceInvoiceNumericalSerie), MethodFilterParameter: String.Empty);
            }

            if (AppFeatureDetection.IsSaleVoucherSupported)
            {
                // The filter is the enum member name as text, for example "SaleVoucher" for
                // DocumentTypeEnum.SaleVoucher.
                yield return (typeof(SaleVoucherNumericalSerie), MethodFilterParameter: DocumentTypeEnum.SaleVoucher.ToString());
                yield return (typeof(SaleVoucherNumericalSerie), MethodFilterParameter: DocumentTypeEnum.MoneyCompensationCashTransaction.ToString());
                yield return (typeof(SaleVoucherNumericalSerie), MethodFilterParameter: DocumentTypeEnum.MoneyCompensationExpenseCashTransaction.ToString());
            }

            if (AppFeatureDetection.IsReceiptCashTransactionSupported)
            {
                yield return (typeof(ReceiptCashTransactionNumericalSerie), MethodFilterParameter: string.Empty);
            }

            if (AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                yield return (typeof(ExpenseCashTransactionNumericalSerie), MethodFilterParameter: string.Empty);
            }

            if (AppFeatureDetection.IsReceivedOrderSupported)
            {
                yield return (typeof(ReceivedOrderNumericalSeries), MethodFilterParameter: string.Empty);
            }

            if (AppFeatureDetection.IsIssueSlipSupported)
            {
                yield return (typeof(IssueSlipNumericalSeries), MethodFilterParameter: string.Empty);
            }

            if (AppFeatureDetection.IsIssuedOfferSupported)
            {
                yield return (typeof(IssuedOfferNumericalSeries), MethodFilterParameter: string.Empty);
            }
        }

        /// <summary>
        /// Unconditional: these three pairs come back whatever features are on. ItemTemplate is
        /// also in the partial-sync list above.
        /// </summary>
        public IEnumerable<(Type Type, string MethodFilterParameter)> GetEntityTypesWithUsingLastRowIdKeyForSync()
        {
            yield return (typeof(ItemTemplate), MethodFilterParameter: String.Empty);
            yield return (typeof(ItemTemplateSellingPrice), MethodFilterParameter: String.Empty);
            yield return (typeof(ItemTemplateToItemTemplateChildSellingPrice), MethodFilterParameter: String.Empty);
        }

        /// <summary>
        /// Plain types with no filter. The last two also appear in the last-row-id list, so
        /// membership in one list doesn't exclude another.
        /// </summary>
        public IEnumerable<Type> GetEntityTypesWithSynchronizationByReplacingAllEntities()
        {
            yield return typeof(BankAccount);
            yield return typeof(CashRegister);
            yield return typeof(PaymentType);

            yield return typeof(Activity);

            yield return typeof(Centre);

            yield return typeof(Establishment);

            yield return typeof(Country);
            yield return typeof(GeneralPaymentType);
            yield return typeof(VatRateItem);

            yield return typeof(ItemTemplateSellingPrice);
            yield return typeof(ItemTemplateToItemTemplateChildSellingPrice);
        }

        /// <summary>
        /// Returns the same sequence as GetDocumentTypes, so adding a document type there also adds
        /// it here and to the partial-sync list.
        /// </summary>
        public IEnumerable<Type> GetEntityTypesWithCheckedUserRights()
        {
            return GetDocumentTypes();
        }

        /// <summary>
        /// IssuedInvoice is the only unconditional entry, so with every feature flag off this
        /// yields exactly one type. AdvanceInvoiceTaxDocument has its own flag, separate from
        /// AdvanceInvoice.
        /// </summary>
        public IEnumerable<Type> GetDocumentTypes()
        {
            yield return typeof(IssuedInvoice);

            if (AppFeatureDetection.IsAdvanceInvoiceSupported)
            {
                yield return typeof(AdvanceInvoice);
            }

            if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
            {
                yield return typeof(AdvanceInvoiceTaxDocument);
            }

            if (AppFeatureDetection.IsSaleVoucherSupported)
            {
                yield return typeof(SaleVoucher);
            }

            if (AppFeatureDetection.IsReceiptCashTransactionSupported)
            {
                yield return typeof(ReceiptCashTransaction);
            }

            if (AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                yield return typeof(ExpenseCashTransaction);
            }

            if (AppFeatureDetection.IsReceivedOrderSupported)
            {
                yield return typeof(ReceivedOrder);
            }

            if (AppFeatureDetection.IsIssueSlipSupported)
            {
                yield return typeof(IssueSlip);
            }

            if (AppFeatureDetection.IsIssuedOfferSupported)
            {
                yield return typeof(IssuedOffer);
            }
        }

        /// <summary>
        /// Can be empty when both flags are off. ReceivedInvoice is listed here but not among the
        /// document types above.
        /// </summary>
        public IEnumerable<Type> GetDocumentTypesAddingItemTemplateQuantity()
        {
            if (AppFeatureDetection.IsReceivedInvoiceSupported)
            {
                yield return typeof(ReceivedInvoice);
            }

            if (AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                yield return typeof(ExpenseCashTransaction);
            }
        }
    }
}
