/*
 * Static helpers for terminal configuration and message parsing: an ERC identification length
 * check, a default port per terminal type, and a splitter that cuts a byte array into fields on a
 * separator byte and hands each field to a caller-supplied parser.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.DataFields.BProtocol;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Terminals.Utils
{
    public static class TerminalUtils
    {
        /// <summary>
        /// Returns true for null or for strings of at most 8 characters, and false for 9 or more.
        /// </summary>
        public static bool IsErcIdentificationValid(string ercId)
        {
            if (ercId == null || ercId.Length < 9)
            {
                return true;
            }

            return false;
        }

        public static int GetPaymentTerminalDefaultPort(PaymentTerminalTypeEnum paymentTerminalType)
        {
            // Types grouped under one return share a port;
            // TerminalService.CreatePaymentTerminalClientInstance handles the same nine types, and
            // any other value throws.
            switch (paymentTerminalType)
            {
                case PaymentTerminalTypeEnum.IngenicoCsob:
                case PaymentTerminalTypeEnum.PaxCsob:
                    return 33333;
                case PaymentTerminalTypeEnum.IngenicoUnicredit:
                case PaymentTerminalTypeEnum.IngenicoMoneta:
                    return 1818;
                case PaymentTerminalTypeEnum.YomaniKb:
                case PaymentTerminalTypeEnum.YomaniKbSmartPay:
                case PaymentTerminalTypeEnum.IngenicoCsGpe:
                    return 2050;
                case PaymentTerminalTypeEnum.SunmiNexo:
                    return 7500;
                case PaymentTerminalTypeEnum.NexgoComGate:
                    return 33350;
                default:
                    throw new NotImplementedException($"Payment terminal {paymentTerminalType} is not implemented.");
            }
        }

        /// <summary>
        /// Empty fields are skipped, so leading, trailing or doubled separators add nothing: with
        /// separator '|' the bytes of "A|BC||D|" give three parser calls, for "A", "BC" and "D".
        /// Results are appended to targetList without clearing it; empty data adds nothing.
        /// </summary>
        internal static void ParseDataFields<TDataField>(byte[] data, byte fieldSeparator, List<TDataField> targetList, Func<byte[], TDataField> singleFieldParser)
        {
            var currentBytes = new List<byte>();
            foreach (var charByte in data)
            {
                if (charByte == fieldSeparator)
                {
                    if (currentBytes.Any())
                    {
                        targetList.Add(singleFieldParser(currentBytes.ToArray()));
                        currentBytes = new List<byte>();
                    }
                    continue;
                }
                currentBytes.Add(charByte);
            }
            // Flushes the last field, which has no separator after it.
            if (currentBytes.Any())
            {
                targetList.Add(singleFieldParser(currentBytes.ToArray()));
            }
        }
    }
}
