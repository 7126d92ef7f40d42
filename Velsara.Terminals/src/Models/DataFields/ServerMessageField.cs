/*
 * Keeps a response message in two decodings of the same bytes: the ASCII form from the base class
 * and an ISO-8859-2 form.
 */
using System;
using System.Text;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.DataFields
{
    [FieldId(Constants.FieldIds.ServerMessageFid)]
    class ServerMessageField : DefinedDataField
    {
        internal string ServerMessage { get; private set; }

        internal string ServerMessageLatin2 { get; private set; }

        internal override void SetResponseData(byte[] data)
        {
            base.SetResponseData(data);
            ServerMessage = FieldData;

            // If the encoding is unavailable, the exception is logged and ServerMessageLatin2
            // stays null, while ServerMessage is still set.
            try
            {
                ServerMessageLatin2 = Encoding.GetEncoding("ISO-8859-2").GetString(data);
            }
            catch (Exception ex)
            {
                SilentExceptionHandler.LogException(ex);
            }
        }
    }
}
