/*
 * Fixed header values for a request in a separate message format, where only the message category
 * varies. The category is chosen from SunmiMessageCategoryEnum at construction. Every other
 * property returns a constant, so instances differ only in MessageCategory, which stays settable
 * afterwards.
 */
using System;
using Velsara.Terminals.Enums.Sunmi;

namespace Velsara.Terminals.Models.Headers
{
    class NexoMessageHeader
    {
        public string SaleID => SaleIdConst;
        private const string SaleIdConst = "ECR";
        public string MessageClass => MessageClassConst;
        private const string MessageClassConst = "Service";
        public string POIID => PoiIdConst;
        private const string PoiIdConst = "Terminal";
        public string ProtocolVersion => ProtocolVersionConst;
        private const string ProtocolVersionConst = "3.1";
        public string ServiceID => ServiceIdConst;
        private const string ServiceIdConst = "0";
        public string MessageType => MessageTypeConst;
        private const string MessageTypeConst = "Request";
        public string MessageCategory { get; set; }

        public NexoMessageHeader(SunmiMessageCategoryEnum sunmiMessageCategoryEnum)
        {
            MessageCategory = GetMessageCategory(sunmiMessageCategoryEnum);
        }

        /// <summary>
        /// Only Payment and Diagnosis are mapped. Any other enum value throws, so the constructor
        /// also fails for it.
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
