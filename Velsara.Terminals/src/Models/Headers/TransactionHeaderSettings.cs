/*
 * Carries the settings that a B-protocol request header is built from, and formats the ECR
 * identification to the fixed width.
 */
using System;

namespace Velsara.Terminals.Models.Headers
{
    internal class TransactionHeaderSettings
    {
        public const int ErcIdentificationLength = 8;
        private const char DefaultErcIdentificationAdditionalCharacter = '0';

        internal char MessageNumber { get; set; }
        internal string ErcIdentification { get; set; }
        internal bool UseDefaultCrc { get; set; }
        internal char ErcIdentificationAdditionalCharacter { get; set; } = DefaultErcIdentificationAdditionalCharacter;
        internal bool CanUseCharacterCompletionFromRight { get; set; }
        internal DateTime? TransactionTimestamp { get; set; }
        internal string StringFormat { get; set; }

        /// <summary>
        /// A null id becomes empty and is stored back. The id is then padded to eight with the fill
        /// character, on the left by default or on the right when enabled, e.g. 123 gives 00000123
        /// or 12300000. Ids longer than eight are returned unchanged.
        /// </summary>
        public string ErcIdentificationFormatter()
        {
            if (ErcIdentification == null)
            {
                ErcIdentification = string.Empty;
            }

            if (!CanUseCharacterCompletionFromRight)
            {
                return ErcIdentification.PadLeft(ErcIdentificationLength, this.ErcIdentificationAdditionalCharacter);
            }

            return ErcIdentification.PadRight(ErcIdentificationLength, ErcIdentificationAdditionalCharacter);
        }
    }
}
