using Velsara.Common.Extensions;
using System;

namespace Velsara.Print.Models
{
    /// <summary>
    /// Tisknutelné množina řádků a textu v dokladu.
    /// </summary>
    public class PrintableDocumentItem
	{
        /// <summary>
        /// Identifikátor položky v databázi.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Identifikátor nadřazené položky v databázi.
        /// </summary>
        /// <remarks>Např. pro náležitosti plnění budou náležitosti nadřazenou položkou řádku plnění.</remarks>
        public Guid? ParentItemId { get; set; }

        /// <summary>
        /// Skladový kód.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Ručně zadaný text.
        /// => U náležitosti plnění je dán např. jménem země.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Pole pro ruší zadaný text (poznámka).
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Sazba DPH v procentech.
        /// </summary>
        public int VatRate { get; set; }

        /// <summary>
        /// Množství položky.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Jendotková cena položky v Kč bez DPH.
        /// </summary>
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Celková cena položky v Kč bez DPH.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Jednotková cena položky v cizí měně bez DPH.
        /// </summary>
        public decimal UnitPriceInForeignCurrency { get; set; }

        /// <summary>
        /// Celková cena položky v zahraniční měně bez DPH.
        /// </summary>
        public decimal PriceInForeignCurrency { get; set; }

        /// <summary>
        /// Celková cena DPH položky v zahraniční měně.
        /// </summary>
        public decimal PriceVatInForeignCurrency { get; set; }

        /// <summary>
        /// Celková cena položky v zahraniční měně včetně DPH.
        /// </summary>
        public decimal TotalPriceInForeignCurrency { get { return PriceInForeignCurrency + PriceVatInForeignCurrency; } }

        /// <summary>
        /// DPH v Kč.
        /// </summary>
        public decimal Vat { get; set; }

        /// <summary>
        /// Měrná jednotka množství položky.
        /// </summary>
        public string UnitOfMeasurement { get; set; }

        /// <summary>
        /// Položka je komplet/suite.
        /// </summary>
        public bool IsCompletOrSuite { get; set; }

        /// <summary>
        /// Položka je prvek komplet/suite.
        /// </summary>
        public bool IsCompletOrSuiteItem { get; set; }

        /// <summary>
        /// Položka je textová.
        /// </summary>
        public bool IsTextItem { get; set; }

        /// <summary>
        /// Položka v zúčtovací faktuře ze zálohy.
        /// </summary>
        public bool IsLiquidationFromAdvanceInvoice { get; set; }

        /// <summary>
        /// Zkrácená verze měrné jendotky množství položky.
        /// </summary>
        public string UnitOfMeasurementShort { get { return UnitOfMeasurement == null || UnitOfMeasurement.Length <= 4 ? UnitOfMeasurement : UnitOfMeasurement.Substring(0, 4); } }

        /// <summary>
        /// Sleva ve %.
        /// </summary>
        public decimal DiscountPercentage { get; set; }

        /// <summary>
        /// Cena včetně DPH v Kč.
        /// </summary>
        public decimal PriceWithVat { get { return Price + Vat; } }

        /// <summary>
        /// Cena je zadávána včetně DPH.
        /// </summary>
        public bool IsVatIncluded { get; set; }

        /// <summary>
        /// Indikuje, zda se položka zobrazuje.
        /// </summary>
        public bool ShowItem { get; set; }

        /// <summary>
        /// Indikuje, zda se zobrazují cena a DPH u položky.
        /// </summary>
        public bool ShowPriceAndVat { get; set; }
    }
}
