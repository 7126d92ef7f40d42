/*
 * Holds display names for the supported terminal and bank pairings as compile-time constants.
 */
namespace Velsara.Terminals.Constants
{
    /// <summary>
    /// Being const, these strings are copied into every assembly that uses them, so a changed name
    /// reaches other assemblies only after they are rebuilt.
    /// </summary>
    public static class PaymentTerminalNames
    {
        /// <summary>
        /// Several names contain non-ASCII letters, so any output that shows them must keep Unicode
        /// text intact.
        /// </summary>
        public const string IngenicoCs = "Ingenico Česká spořitelna";
        public const string IngenicoCsob = "Ingenico ČSOB";
        public const string IngenicoKb = "Ingenico KB";
        public const string IngenicoRaiffeisen = "Ingenico Raiffeisen";
        public const string IngenicoUnicredit = "Ingenico Unicredit";
        public const string VerifoneCsob = "Verifone ČSOB";
        public const string VerifoneUnicredit = "Verifone Unicredit";
        public const string YomaniKb = "YOMANI KB";
        public const string PaxComGate = "PAX ComGate";
        public const string IngenicoMoneta = "Ingenico MONETA";
        public const string SunmiNexo = "Sunmi Nexo";
        public const string IngenicoKbSmartPay = "Ingenico KB SmartPay";
        public const string YomaniKbSmartPay = "YOMANI KB SmartPay";
        public const string NexgoComGate = "NEXGO ComGate";
        public const string IngenicoCsGpe = "Ingenico ČS GPE";
        public const string IngenicoFio = "Ingenico FIO";
        public const string PaxCsob = "PAX ČSOB";
    }
}
