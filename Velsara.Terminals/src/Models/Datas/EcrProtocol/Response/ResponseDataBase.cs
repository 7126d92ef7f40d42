/*
 * Result fields shared by ECR responses, which each subclass's ParseData fills in.
 */
using System;
using System.Collections.Generic;
using Velsara.Terminals.Extensions;

namespace Velsara.Terminals.Models.Datas.EcrProtocol.Response
{
    internal abstract class ResponseDataBase : MessageDataBase, IResponseData
    {
        public bool IsSuccess { get; set; }
        public bool IsNeedReversalTransaction { get; set; }
        public string ResponseCode { get; set; }
        public string ResponseMessageForUser { get; set; }
        /// <summary>
        /// Starts empty and is never cleared here, so log lines pile up over repeated ParseData
        /// calls.
        /// </summary>
        public List<string> LogMessage { get; set; } = new List<string>();

        public abstract bool ParseData(byte[] data);
        public abstract DateTimeOffset? TransactionTime { get; set; }
    }
}
