using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Extensions;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Set eKasa document item type
    /// </summary>
    internal class FITEMH : FiskalProCommandBase
    {
        /// <summary>
        /// Document item type
        /// </summary>
        public EkasaDocumentItemTypeEnum DocumentItemType { get; set; }

        /// <summary>
        /// The text sent comes from the GetEkasaCommand extension, not from the numeric enum value.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + DocumentItemType.GetEkasaCommand();
        }
    }
}
