/*
 * Nexo message header whose fields are all constants except MessageCategory, which the constructor
 * derives from a Sunmi category enum.
 */
using Velsara.Terminals.Enums.Sunmi;
using System;

namespace Velsara.Terminals.Models.Headers.Nexo
{
    internal class NexoMessageHeader
    {
        private const string ProtocolVersionConst = "3.1";
        private const string SaleIdConst = "ECR";
        private const string MessageClassConst = "Service";
        private const string PoiIdConst = "Terminal";
        private const string ServiceIdConst = "0";
        private const string MessageTypeConst = "Request";


        public string SaleID => SaleIdConst;
        public string MessageClass => MessageClassConst;
        public string POIID => PoiIdConst;
        public string ProtocolVersion => ProtocolVersionConst;
        public string ServiceID => ServiceIdConst;
        public string MessageType => MessageTypeConst;
        /// <summary>
        /// Settable, so a caller can replace the category text after construction without going
        /// through the mapping.
        /// </summary>
        public string MessageCategory { get; set; }


        public NexoMessageHeader(SunmiMessageCategoryEnum sunmiMessageCategoryEnum)
        {
            MessageCategory = GetMessageCategory(sunmiMessageCategoryEnum);
        }

        /// <summary>
        /// Only Payment and Diagnosis map to text. Any other value throws, so constructing a header
        /// with such a category fails.
        /// </summary>
        public string GetMessageCategory(SunmiMessageCategoryEnum sunmiMessageCategoryEnum)
        {
            switch (sunmiMessageCategoryEnum)
            {
                case SunmiMessageCategoryEnum.Payment:
                    return "Payment";

                case SunmiMessageCategoryEnum.Diagnosis:
                    return "Diagnosis";

                default:
                    throw new Exception($"{nameof(SunmiMessageCategoryEnum)}.{sunmiMessageCategoryEnum} is not implemented.");
            }
        }
    }
}
