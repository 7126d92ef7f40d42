/*
 * Eight message types whose Description holds the value as a two-digit string. For example,
 * ErrorResponse = 7 carries "07".
 */
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrMessageTypeEnum
    {
        [Description("01")] TransactionRequest = 1,

        [Description("02")] TransactionResponse = 2,

        [Description("03")] InformationRequest = 3,

        [Description("04")] InformationResponse = 4,

        [Description("05")] DeviceRequest = 5,
        [Description("06")] DeviceResponse = 6,

        [Description("07")] ErrorResponse = 7,

        [Description("08")] KeepAliveRequest = 8
    }
}
