using Velsara.eKasa.Attributes;

namespace Velsara.eKasa.DataModels.Enums
{
    /// <summary>
    /// Each value's EkasaCommand subcommand is appended to the item command, so changing it changes
    /// what the printer receives.
    /// </summary>
    public enum EkasaDocumentItemTypeEnum
    {
        /// <summary>
        /// Bec 
        /// </summary>
        [EkasaCommand(subCommand: "K")]
        Positive = 1,

        /// <summary>
        /// Vraceni obalu
        /// </summary>
        [EkasaCommand(subCommand: "VO")]
        ReturnedPackage = 2,

        /// <summary>
        /// Vraceni zbozi
        /// </summary>
        [EkasaCommand(subCommand: "V")]
        ReturnedGoods = 3,

        /// <summary>
        /// Opravna polozka
        /// </summary>
        [EkasaCommand(subCommand: "O")]
        FixingItem = 4,

        /// <summary>
        /// Sleva
        /// </summary>
        [EkasaCommand(subCommand: "Z")]
        Discount = 5,

        /// <summary>
        /// Poukaz
        /// </summary>
        [EkasaCommand(subCommand: "VP")]
        Voucher = 7
    }
}
