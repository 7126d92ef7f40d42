using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Extensions;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Documents 
{
    /// <summary>
    /// Open document in eKasa module
    /// </summary>
    internal class FTOPEN : FiskalProCommandBase
    {
        /// <summary>
        /// Indicates eKasa document type
        /// </summary>
        public EkasaDataTypeEnum EkasaDataType { get; set; }

        /// <summary>
        /// GetHashCode on an enum returns its underlying integer value, so the numeric value of the
        /// document type is what gets sent.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(EkasaDataType.GetHashCode());
        }
    }
}
