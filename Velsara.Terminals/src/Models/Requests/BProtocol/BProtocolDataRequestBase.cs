/*
 * Builds the data part of a B-protocol request from a typed data object. The object is created on
 * the first read of RequestData and then reused, and it is handed to the base class's framing as
 * ASCII bytes.
 */
using Velsara.Terminals.Models.Datas.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal abstract class BProtocolDataRequestBase<TData> : BProtocolRequestBase
        where TData : RequestData, new()
    {

        #region RequestData

        private TData requestData;
        internal TData RequestData
        {
            get
            {
                if (requestData == null)
                {
                    requestData = new TData();
                    InitializeRequestData(requestData);
                }
                return requestData;
            }
        }

        /// <summary>
        /// Runs only once, on the first read of RequestData. Inputs a subclass changes after that
        /// are never picked up.
        /// </summary>
        protected virtual void InitializeRequestData(TData data)
        {
            data.Initialize();
        }
        #endregion

        protected override byte[] GetData()
        {
            return RequestData.ToAsciiBytes();
        }
    }
}
