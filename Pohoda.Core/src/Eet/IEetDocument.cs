/*
 * Declares what an EET-capable document must expose: it joins the two inherited interfaces and
 * adds settable members for sync state, request and response XML, the certificate, premises and
 * cash register used, and totals split by VAT rate. Being an interface, it holds no logic, so
 * implementers decide how these values are stored and kept consistent.
 */
using System;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Eet
{
    /// <summary>
    /// Adds synchronisation state to a document that carries EET data and EET item types.
    /// </summary>
    public interface IEetDocument : IEetDataSupportDocument, IDocumentWithEetItemTypeItems
    {
        /// <summary>
        /// IsSyncing and SyncStatus are separate settable members, so nothing here keeps them in
        /// step.
        /// </summary>
        bool IsSyncing { get; set; }
        Pohoda.Core.DataModels.Enums.ItemSyncStatus SyncStatus { get; set; }

        DateTimeOffset? EetSaleDate { get; set; }
        DateTimeOffset? EetSendingDate { get; set; }
        /// <summary>
        /// Unlike the sale and sending dates, the received date is a DateTime and carries no UTC
        /// offset.
        /// </summary>
        DateTime? EetReceivedDate { get; set; }
        string EetRequestXml { get; set; }
        string EetResponseXml { get; set; }
        string EetFiscalIdentificationCode { get; set; }
        EetResponseDetails EetResponseDetails { get; set; }
        string EetResponseDetailsData { get; set; }
        int? EetErrorCode { get; set; }
        string EetCertificateAlias { get; set; }
        string EetCertificateThumbprint { get; set; }
        int? EetBusinessPremisesId { get; set; }
        string EetCashRegisterId { get; set; }
        int? EetSaleMode { get; set; }
        bool? EetIsVerificationSendingMode { get; set; }
        string EetTaxIdentificationNumber { get; set; }
        string EetTaxPayerSignatureCode { get; set; }
        string EetTaxPayerSecurityCode { get; set; }
        /// <summary>
        /// Every amount is a nullable decimal, so a total can be absent instead of being set to
        /// zero.
        /// </summary>
        decimal? EetSaleTotalAmount { get; set; }
        decimal? EetTaxFreeTaxBaseTotalAmount { get; set; }
        decimal? EetBasicVatRateTotalTaxBase { get; set; }
        decimal? EetBasicVatRateTotalVat { get; set; }
        decimal? EetFirstReducedVatRateTotalTaxBase { get; set; }
        decimal? EetFirstReducedVatRateTotalVat { get; set; }
        decimal? EetSecondReducedVatRateTotalTaxBase { get; set; }
        decimal? EetSecondReducedVatRateTotalVat { get; set; }
        decimal? EetUsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }
        decimal? EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }
        decimal? EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }
        decimal? EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
        decimal? EetSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }
        decimal? EetTravelServiceTotalAmount { get; set; }
    }
}
