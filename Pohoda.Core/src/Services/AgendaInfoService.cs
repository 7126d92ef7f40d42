/*
 * Maps entity CLR types to agenda descriptors (an agenda type and a display title) through a fixed
 * static table, and falls back to a shared Unknown descriptor for any type not in the table.
 * Lookup is by exact type, so several issued-invoice variants are listed one by one and all point
 * at the issued-invoice agenda. The receipt and expense cash transactions likewise share the
 * cash-transaction agenda. Both public methods read the same static table, which is built once and
 * never changed here.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Services
{
#pragma warning disable CA1810
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AgendaInfoService
    {
        /// <summary>
        /// Returned for every unmatched type. The same instance goes to all callers, so changing
        /// its properties would affect every later unknown lookup. Its name is a fixed English
        /// text, not a SharedStrings title.
        /// </summary>
        private static readonly AgendaInfo UnknownAgenda = new AgendaInfo
        {
            AgendaType = AgendaTypeEnum.Unknown,
            AgendaName = "Unknown agenda",
        };

#pragma warning restore CA1810
        /// <summary>
        /// Keys must be the exact runtime types passed in. A subclass, or a different closed
        /// generic of a listed type, is not found and gets UnknownAgenda. Each entry's AgendaInfo
        /// instance is shared across all calls. A duplicate key would make Add throw while the
        /// static initializer runs.
        /// </summary>
        private static readonly Dictionary<Type, AgendaInfo> AgendaTypeByEntityType = new Dictionary<Type, AgendaInfo>
        {
            {
                typeof(BusinessPartner), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.BusinessPartner,
                    AgendaName = SharedStrings.BusinessPartnerListTitle,
                }
            },
            {
                typeof(ItemTemplate), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.ItemTemplate,
                    AgendaName = SharedStrings.ItemTemplateListTitle,
                }
            },
            {
                typeof(ReceivedOrder), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.ReceivedOrder,
                    AgendaName = SharedStrings.ReceivedOrderListTitle,
                }
            },
            {
                typeof(IssuedInvoice), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedInvoice,
                    AgendaName =  SharedStrings.InvoiceFVList,
                }
            },
            {
                typeof(IssuedInvoiceBase<IssuedInvoiceItemBase>), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedInvoice,
                    AgendaName =  SharedStrings.InvoiceFVList,
                }
            },
            {
                typeof(IssuedInvoiceCorrectiveTaxDocument), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedInvoice,
                    AgendaName =  SharedStrings.InvoiceFVList,
                }
            },
            {
                typeof(IssuedInvoiceCreditNote), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedInvoice,
                    AgendaName =  SharedStrings.InvoiceFVList,
                }
            },
            {
                typeof(IssuedInvoiceDebitNote), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedInvoice,
                    AgendaName =  SharedStrings.InvoiceFVList,
                }
            },
            {
                typeof(AdvanceInvoice), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.AdvanceInvoice,
                    AgendaName = SharedStrings.InvoiceZFList,
                }
            },
            {
                typeof(AdvanceInvoiceTaxDocument), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.AdvanceInvoiceTaxDocument,
                    AgendaName = SharedStrings.InvoiceAdvanceInvoiceTaxDocumentList,
                }
            },
            {
                typeof(CashTransaction<CashTransactionItem>), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.CashTransaction,
                    AgendaName = SharedStrings.InvoicePDList,
                }
            },
            {
                typeof(ReceiptCashTransaction), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.CashTransaction,
                    AgendaName = SharedStrings.InvoicePDList,
                }
            },
            {
                typeof(ExpenseCashTransaction), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.CashTransaction,
                    AgendaName = SharedStrings.InvoicePDList,
                }
            },
            {
                typeof(SaleVoucher), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.SaleVoucher,
                    AgendaName = SharedStrings.InvoicePRList,
                }
            },
            {
                typeof(IssueSlip), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssueSlip,
                    AgendaName = SharedStrings.IssueSlipListTitle,
                }
            },
            {
                typeof(IssuedOffer), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.IssuedOffer,
                    AgendaName = SharedStrings.IssuedOfferListTitle,
                }
            },
            {
                typeof(ReceivedInvoice), new AgendaInfo
                {
                    AgendaType = AgendaTypeEnum.ReceivedInvoice,
                    AgendaName = SharedStrings.ReceivedInvoiceTitle,
                }
            },
        };

        /// <summary>
        /// Gets an agenda for the entity type in generic type paparameter.
        /// The agenda should exist in all cases unless the agenda info is not registered during the app startup.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        public AgendaInfo GetAgendaInfoByEntityType<TEntity>()
        {
            // Uses the compile-time type argument, so GetAgendaInfoByEntityType<IssuedInvoice>()
            // finds the same row as passing typeof(IssuedInvoice).
            return GetAgendaInfoByEntityType(typeof(TEntity));
        }

        /// <summary>
        /// Gets an agenda for the specified entity type.
        /// The agenda should exist in all cases unless the agenda info is not registered during the app startup.
        /// </summary>
        /// <param name="entityType">Entity type.</param>
        public AgendaInfo GetAgendaInfoByEntityType(Type entityType)
        {
            // TryGetValue matches only the exact Type key and does not walk up the inheritance
            // chain. A null entityType makes the dictionary throw ArgumentNullException instead of
            // returning UnknownAgenda.
            return AgendaTypeByEntityType.TryGetValue(entityType, out var agendaInfo)
                ? agendaInfo
                : UnknownAgenda;
        }
    }
}
