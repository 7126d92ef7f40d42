/*
 * Holds a fixed two-way lookup between each liquidation type and the document type it settles.
 * Both directions are built once, in the constructor, from a single table, so they always describe
 * the same six pairs. Lookups use the dictionary indexer, so asking for a type outside those pairs
 * throws KeyNotFoundException instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public sealed class DocumentLiquidationTypeResolver
    {
        /// <summary>
        /// Keyed by liquidation type, e.g. IssuedInvoiceLiquidation gives IssuedInvoice.
        /// </summary>
        private readonly ImmutableDictionary<Type, Type> liquidationTypeToDocumentType;
        /// <summary>
        /// The inverse of the table, keyed by document type, e.g. ReceivedInvoice gives
        /// ReceivedInvoiceLiquidation.
        /// </summary>
        private readonly ImmutableDictionary<Type, Type> documentTypeToLiquidationType;

        public DocumentLiquidationTypeResolver()
        {
            var typeMappings = new Dictionary<Type, Type>
            {
                { typeof(AdvanceInvoiceLiquidation), typeof(AdvanceInvoice) },
                { typeof(IssuedInvoiceCorrectiveTaxDocumentLiquidation), typeof(IssuedInvoiceCorrectiveTaxDocument) },
                { typeof(IssuedInvoiceCreditNoteLiquidation), typeof(IssuedInvoiceCreditNote) },
                { typeof(IssuedInvoiceDebitNoteLiquidation), typeof(IssuedInvoiceDebitNote) },
                { typeof(IssuedInvoiceLiquidation), typeof(IssuedInvoice) },
                { typeof(ReceivedInvoiceLiquidation), typeof(ReceivedInvoice) }
            };
            liquidationTypeToDocumentType = typeMappings.ToImmutableDictionary();
            // Inverting the table needs each document type to appear only once as a value; a
            // second liquidation type for the same document would make ToImmutableDictionary throw
            // ArgumentException here, at construction.
            documentTypeToLiquidationType = typeMappings.ToImmutableDictionary(x => x.Value, x => x.Key);
        }

        public Type GetLiquidationTypeFromDocumentType(Type documentType)
        {
            return documentTypeToLiquidationType[documentType];
        }

        public Type GetDocumentTypeFromLiquidationType(Type liquidationType)
        {
            return liquidationTypeToDocumentType[liquidationType];
        }
    }
}
