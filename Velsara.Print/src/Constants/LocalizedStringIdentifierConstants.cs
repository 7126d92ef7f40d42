/*
 * Gathers the keys for the receipt report's texts into one static class, each a const string whose
 * value is the same word as its field name. Callers use the field, so a mistyped key fails to
 * compile instead of failing a lookup at run time. Const values are copied into each calling
 * assembly when it compiles, so a changed value takes effect there only after that assembly is
 * rebuilt.
 */
namespace Velsara.Print.Constants
{
    /// <summary>
    /// Names of the receipt report strings that the print managers look up by key.
    /// </summary>
    public static class LocalizedStringIdentifierConstants
    {
        /// <summary>
        /// A lookup matches the value, not the field name, so each value must stay exactly as
        /// written, casing and spelling included (as in CZK or TotalWithUpperCase).
        /// </summary>
        public const string Base = "Base";
        public const string BasicFoTaxTransferMode = "BasicFoTaxTransferMode";
        public const string CompanyIsNotVatPayer = "CompanyIsNotVatPayer";
        public const string CreationTime = "CreationTime";
        public const string Currency = "Currency";
        public const string CurrencySymbol = "CurrencySymbol";
        public const string Date = "Date";
        public const string Discount = "Discount";
        public const string DocumentNumber = "DocumentNumber";
        public const string ExchangeRate = "ExchangeRate";
        public const string ExchangeRateQuantity = "ExchangeRateQuantity";
        public const string FormOfPayment = "FormOfPayment";
        public const string Goods = "Goods";
        public const string Issuer = "Issuer";
        public const string IssuerShortVersion = "IssuerShortVersion";
        /// <summary>
        /// Each VAT rate (high, low, third and zero) has its own key, so each rate's line can carry
        /// its own text.
        /// </summary>
        public const string NameForHighVatRateItem = "NameForHighVatRateItem";
        public const string NameForLowVatRateItem = "NameForLowVatRateItem";
        public const string NameForThirdVatRateItem = "NameForThirdVatRateItem";
        public const string NameForZeroVatRateItem = "NameForZeroVatRateItem";
        public const string Price = "Price";
        public const string PrintBusinessPartner = "PrintBusinessPartner";
        public const string PrintBusinessPartnerTaxIdentificationNumber = "PrintBusinessPartnerTaxIdentificationNumber";
        public const string PrintIdentificationNumber = "PrintIdentificationNumber";
        public const string PrintRecapitulationInCZK = "PrintRecapitulationInCZK";
        public const string PrintSupplier = "PrintSupplier";
        public const string PrintSupplierBusinessPremises = "PrintSupplierBusinessPremises";
        public const string PrintSupplierFax = "PrintSupplierFax";
        public const string PrintSupplierMobile = "PrintSupplierMobile";
        public const string PrintSupplierPhone = "PrintSupplierPhone";
        public const string PrintVatWithPercentage = "PrintVatWithPercentage";
        public const string Quantity = "Quantity";
        public const string Rounding = "Rounding";
        public const string TaxWillBePaiedByCustomer = "TaxWillBePaiedByCustomer";
        public const string Total = "Total";
        public const string TotalInCZKWithVat = "TotalInCZKWithVat";
        public const string TotalPriceWithoutVat = "TotalPriceWithoutVat";
        public const string TotalWithUpperCase = "TotalWithUpperCase";
        public const string Vat = "Vat";
    }
}
