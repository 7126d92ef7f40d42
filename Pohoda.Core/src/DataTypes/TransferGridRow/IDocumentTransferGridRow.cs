using System;

namespace Pohoda.Core.DataTypes.TransferGridRow
{
    /// <summary>
    /// Row shape for lists from which documents are transferred into another document; the
    /// normalized properties are read-only and serve searching.
    /// </summary>
    public interface IDocumentTransferGridRow
    {
        /// <summary>
        /// Guid dokumentu
        /// </summary>
        Guid Guid { get; set; }

        /// <summary>
        /// Datum vystavení dokladu
        /// </summary>       
        DateTime Date { get; set; }

        /// <summary>
        /// Guid obchodního partnera
        /// </summary>
        Guid? BusinessPartnerGuid { get; set; }

        /// <summary>
        /// Symbol měny
        /// </summary>
        string CurrencySymbol { get; set; }

        /// <summary>
        /// Normalizované číslo dokladu
        /// </summary>
        string DocumentNumberNormalized { get; }

        /// <summary>
        /// Normalizované jméno partnera
        /// </summary>
        string NameNormalized { get; }

        /// <summary>
        /// Normalizovaný název firmy partnera
        /// </summary>
        string CompanyNameNormalized { get; }



        /// <summary>
        /// Normalizovaný název firmy partnera nebo jeho jméno
        /// </summary>
        string CompanyNameOrNameNormalized { get; }
    }
}
