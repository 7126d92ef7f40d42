using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.DataModels.Settings
{
    /// <summary>
    /// EkasaDataSettings
    /// </summary>
    public class EkasaDataSettings
    {
        /// <summary>
        /// Data type.
        /// </summary>
        public EkasaDataTypeEnum EkasaDataType { get; set; }
    }
}
