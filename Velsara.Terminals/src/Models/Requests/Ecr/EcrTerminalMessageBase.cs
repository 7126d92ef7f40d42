/*
 * Holds what ECR messages share: the sequence number and message counter set by the caller, the
 * message type and transaction identifier each subclass supplies, and CRC computation through a
 * CRC-16 calculator created on first use.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Utils;
using System;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal abstract class EcrTerminalMessageBase
    {
        public byte SequenceNumber { get; set; }

        public int MessageCounterForHeader { get; set; }

        #region PartialMethods

        protected abstract EcrMessageTypeEnum EcrMessageType { get; }

        protected abstract EcrTransactionIdentifierEnum EcrTransactionIdentifier { get; }

        #endregion

        private CalculatorCrc16IbmReversed calculatorCrc16IbmReversed;
        protected CalculatorCrc16IbmReversed CalculatorCrc16IbmReversed
        {
            get
            {
                return calculatorCrc16IbmReversed ?? (calculatorCrc16IbmReversed = new CalculatorCrc16IbmReversed());
            }
        }
        public (byte FirstByteOfHex, byte SecondByteOfHex) ComputeCrcValue(byte[] bytesForCrcCalculation)
        {
            // BitConverter returns bytes in machine order, so on a little-endian machine the low
            // checksum byte comes first. Only the first two bytes are used.
            var crcBytes = BitConverter.GetBytes(CalculatorCrc16IbmReversed.ComputeChecksum(bytesForCrcCalculation));
            var lSideByte = crcBytes[0];
            var pSideByte = crcBytes[1];
            return (lSideByte, pSideByte);
        }

        public readonly int HeaderLength = 18;

        public readonly int HeaderAndControlBytesLength = 23;

    }
}
