/*
 * Contract for an Ecr response that fills itself from raw bytes through ParseData and then exposes
 * its result, response code, user message and log lines as settable properties.
 */
using System;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Datas.EcrProtocol.Response
{
    internal interface IResponseData
    {
        bool ParseData(byte[] data);
        DateTimeOffset? TransactionTime { get; set; }
        bool IsSuccess { get; set; }
        bool IsNeedReversalTransaction { get; set; }
        string ResponseCode { get; set; }
        string ResponseMessageForUser { get; set; }
        List<string> LogMessage { get; set; }
    }
}
