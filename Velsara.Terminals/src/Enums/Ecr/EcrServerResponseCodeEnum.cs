/*
 * Defines the response codes a terminal can return, one enum member per code. Each member carries
 * a two-character wire code in its Description attribute and a resource key into EcrErrors through
 * LocalizedDescriptionAttribute. The integer values run consecutively from 0 to 83 and are
 * unrelated to the codes, so a code can only be obtained from the Description, never by formatting
 * the number. Numeric codes come first, followed by two-letter ones. No two Description values
 * repeat, so a code identifies exactly one member. Many members share a resource key, so several
 * different codes show the same localized message.
 */
using Velsara.Common.Attributes;
using Velsara.Terminals.Resources;
using System.ComponentModel;

namespace Velsara.Terminals.Enums.Ecr
{
    internal enum EcrServerResponseCodeEnum
    {
        /// <summary>
        /// Default holds 0, the value every unassigned field or array element of this enum type
        /// starts with, so an unset result reads as Default rather than Approval. Its Description
        /// is empty instead of "00", yet it shares the ServerApproval key, so its message cannot be
        /// told apart from Approval's.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerApproval", typeof(EcrErrors))]
        [Description("")]
        Default = 0,
        /// <summary>
        /// Shows why the number and the code must not be mixed up: (int)Approval is 1, while its
        /// Description is "00".
        /// </summary>
        [LocalizedDescriptionAttribute("ServerApproval", typeof(EcrErrors))]
        [Description("00")]
        Approval = 1,
        [LocalizedDescriptionAttribute("ServerInvalidMerchant", typeof(EcrErrors))]
        [Description("03")]
        InvalidMerchant = 2,
        [LocalizedDescriptionAttribute("ServerPickUpCard", typeof(EcrErrors))]
        [Description("04")]
        PickUpCard = 3,
        /// <summary>
        /// Declined ("05") and Declined2 ("65") share the ServerDeclined key, so both codes produce
        /// one message.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerDeclined", typeof(EcrErrors))]
        [Description("05")]
        Declined = 4,
        [LocalizedDescriptionAttribute("ServerPickUpCardSpecial", typeof(EcrErrors))]
        [Description("07")]
        PickUpCardSpecial = 5,
        /// <summary>
        /// Approval2 ("08") is a third member on the ServerApproval key, next to Default and
        /// Approval. The numeric suffix only keeps the member names unique; it has no meaning of
        /// its own.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerApproval", typeof(EcrErrors))]
        [Description("08")]
        Approval2 = 6,
        [LocalizedDescriptionAttribute("ServerAccepted", typeof(EcrErrors))]
        [Description("09")]
        Accepted = 7,
        /// <summary>
        /// ServerInsufficientAssets is shared by "10", "51" (NotSufficientFunds) and "IF"
        /// (InsufficientFunds), so three codes, one of them a letter code, lead to the same text.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerInsufficientAssets", typeof(EcrErrors))]
        [Description("10")]
        InsufficientAssets = 8,
        [LocalizedDescriptionAttribute("ServerVipApproval", typeof(EcrErrors))]
        [Description("11")]
        VipApproval = 9,
        [LocalizedDescriptionAttribute("ServerInvalidAmount", typeof(EcrErrors))]
        [Description("13")]
        InvalidAmount = 10,
        [LocalizedDescriptionAttribute("ServerInvalidCardNumber", typeof(EcrErrors))]
        [Description("14")]
        InvalidCardNumber = 11,
        [LocalizedDescriptionAttribute("ServerNoSuchIssuer", typeof(EcrErrors))]
        [Description("15")]
        NoSuchIssuer = 12,
        [LocalizedDescriptionAttribute("ServerCustomerCancellation", typeof(EcrErrors))]
        [Description("17")]
        CustomerCancellation = 13,
        /// <summary>
        /// ExpiredCard ("33") and ExpiredCard2 ("54") both resolve through the ServerExpiredCard
        /// key.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerExpiredCard", typeof(EcrErrors))]
        [Description("33")]
        ExpiredCard = 14,
        /// <summary>
        /// ServerCallHelp is the most reused key in this enum: seven codes map to it. They are
        /// "34", "35", "37", "60", "66", "67" and "96", named CallHelp to CallHelp5, PleaseCall and
        /// PleaseCall2. A change to that one resource string alters the message for all seven.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("34")]
        CallHelp = 15,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("35")]
        CallHelp2 = 16,
        /// <summary>
        /// RestrictedCard ("36") and RestrictedCard2 ("62") share the ServerRestrictedCard key.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerRestrictedCard", typeof(EcrErrors))]
        [Description("36")]
        RestrictedCard = 17,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("37")]
        CallHelp3 = 18,
        /// <summary>
        /// PinTriesExceeded ("38") and PinTriesExceeded2 ("75") share one key. The codes differ, so
        /// a member can still be found from the code even though the messages match.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerPinTriesExceeded", typeof(EcrErrors))]
        [Description("38")]
        PinTriesExceeded = 19,
        [LocalizedDescriptionAttribute("ServerPickUpCardLost", typeof(EcrErrors))]
        [Description("41")]
        PickUpCardLost = 20,
        [LocalizedDescriptionAttribute("ServerPickUpCardStolen", typeof(EcrErrors))]
        [Description("43")]
        PickUpCardStolen = 21,
        /// <summary>
        /// NotSufficientFunds uses the ServerInsufficientAssets key, not a key named after itself,
        /// so searching the resources for a matching name will not find its text.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerInsufficientAssets", typeof(EcrErrors))]
        [Description("51")]
        NotSufficientFunds = 22,
        [LocalizedDescriptionAttribute("ServerNoCheckingAccount", typeof(EcrErrors))]
        [Description("52")]
        NoCheckingAccount = 23,
        [LocalizedDescriptionAttribute("ServerNoSavingsAccount", typeof(EcrErrors))]
        [Description("53")]
        NoSavingsAccount = 24,
        [LocalizedDescriptionAttribute("ServerExpiredCard", typeof(EcrErrors))]
        [Description("54")]
        ExpiredCard2 = 25,
        [LocalizedDescriptionAttribute("ServerIncorrectPin", typeof(EcrErrors))]
        [Description("55")]
        IncorrectPin = 26,
        [LocalizedDescriptionAttribute("ServerNotPermittedForCard", typeof(EcrErrors))]
        [Description("57")]
        NotPermittedForCard = 27,
        [LocalizedDescriptionAttribute("ServerNotPermittedForTerminal", typeof(EcrErrors))]
        [Description("58")]
        NotPermittedForTerminal = 28,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("60")]
        PleaseCall = 29,
        [LocalizedDescriptionAttribute("ServerRestrictedCard", typeof(EcrErrors))]
        [Description("62")]
        RestrictedCard2 = 30,
        [LocalizedDescriptionAttribute("ServerOriginalAmountIncorrect", typeof(EcrErrors))]
        [Description("64")]
        OriginalAmountIncorrect = 31,
        [LocalizedDescriptionAttribute("ServerDeclined", typeof(EcrErrors))]
        [Description("65")]
        Declined2 = 32,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("66")]
        PleaseCall2 = 33,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("67")]
        CallHelp4 = 34,
        [LocalizedDescriptionAttribute("ServerPinTriesExceeded", typeof(EcrErrors))]
        [Description("75")]
        PinTriesExceeded2 = 35,
        [LocalizedDescriptionAttribute("ServerPreviousMessageNotFound", typeof(EcrErrors))]
        [Description("76")]
        PreviousMessageNotFound = 36,
        [LocalizedDescriptionAttribute("ServerReconcileError", typeof(EcrErrors))]
        [Description("77")]
        ReconcileError = 37,
        [LocalizedDescriptionAttribute("ServerDeclinedCvv2", typeof(EcrErrors))]
        [Description("79")]
        DeclinedCvv2 = 38,
        [LocalizedDescriptionAttribute("ServerInvalidDate", typeof(EcrErrors))]
        [Description("80")]
        InvalidDate = 39,
        [LocalizedDescriptionAttribute("ServerCryptographicErrorInPin", typeof(EcrErrors))]
        [Description("81")]
        CryptographicErrorInPin = 40,
        [LocalizedDescriptionAttribute("ServerIncorrectCvv", typeof(EcrErrors))]
        [Description("82")]
        IncorrectCvv = 41,
        [LocalizedDescriptionAttribute("ServerUnableToVerifyPin", typeof(EcrErrors))]
        [Description("83")]
        UnableToVerifyPin = 42,
        [LocalizedDescriptionAttribute("ServerBatchNotFound", typeof(EcrErrors))]
        [Description("85")]
        BatchNotFound = 43,
        [LocalizedDescriptionAttribute("ServerUnableToValidatePin", typeof(EcrErrors))]
        [Description("86")]
        UnableToValidatePin = 44,
        [LocalizedDescriptionAttribute("ServerCryptographicError", typeof(EcrErrors))]
        [Description("88")]
        CryptographicError = 45,
        [LocalizedDescriptionAttribute("ServerBadTerminalId", typeof(EcrErrors))]
        [Description("89")]
        BadTerminalId = 46,
        [LocalizedDescriptionAttribute("ServerIssuerNotOperative", typeof(EcrErrors))]
        [Description("91")]
        IssuerNotOperative = 47,
        [LocalizedDescriptionAttribute("ServerNoRoutingPath", typeof(EcrErrors))]
        [Description("92")]
        NoRoutingPath = 48,
        [LocalizedDescriptionAttribute("ServerBatchTransferWait", typeof(EcrErrors))]
        [Description("95")]
        BatchTransferWait = 49,
        [LocalizedDescriptionAttribute("ServerCallHelp", typeof(EcrErrors))]
        [Description("96")]
        CallHelp5 = 50,
        /// <summary>
        /// The two-letter codes start here. The enum values keep counting up from 51 with no gap,
        /// so the member order and the numbers stay aligned with the declaration order, not with
        /// the codes.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerUnknownTransaction", typeof(EcrErrors))]
        [Description("UN")]
        UnknownTransaction = 51,
        [LocalizedDescriptionAttribute("ServerNoConnection", typeof(EcrErrors))]
        [Description("ND")]
        NoConnection = 52,
        [LocalizedDescriptionAttribute("ServerNoLine", typeof(EcrErrors))]
        [Description("NL")]
        NoLine = 53,
        [LocalizedDescriptionAttribute("ServerConnectionNotAvailable", typeof(EcrErrors))]
        [Description("NA")]
        ConnectionNotAvailable = 54,
        [LocalizedDescriptionAttribute("ServerBadHost", typeof(EcrErrors))]
        [Description("BH")]
        BadHost = 55,
        /// <summary>
        /// MissingPinblock ("MP") and MissingPinblock2 ("AE") share the ServerMissingPinblock key
        /// despite unrelated codes.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerMissingPinblock", typeof(EcrErrors))]
        [Description("MP")]
        MissingPinblock = 56,
        [LocalizedDescriptionAttribute("ServerGeneralTechnicalError", typeof(EcrErrors))]
        [Description("TE")]
        GeneralTechnicalError = 57,
        [LocalizedDescriptionAttribute("ServerTimeoutResponseNotReceived", typeof(EcrErrors))]
        [Description("TO")]
        TimeoutResponseNotReceived = 58,
        /// <summary>
        /// "Mc" is the only code that mixes upper and lower case. A case-sensitive string
        /// comparison matches it only with exactly this casing, since "MC" is a different string.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerSecurityMacError", typeof(EcrErrors))]
        [Description("Mc")]
        SecurityMacError = 59,
        [LocalizedDescriptionAttribute("ServerDeclinedByCard", typeof(EcrErrors))]
        [Description("DC")]
        DeclinedByCard = 60,
        [LocalizedDescriptionAttribute("ServerNotAllowedTransactionForCard", typeof(EcrErrors))]
        [Description("NT")]
        NotAllowedTransactionForCard = 61,
        [LocalizedDescriptionAttribute("ServerContactlessTransactionNotAuthorized", typeof(EcrErrors))]
        [Description("CN")]
        ContactlessTransactionNotAuthorized = 62,
        [LocalizedDescriptionAttribute("ServerCommunicationError", typeof(EcrErrors))]
        [Description("CE")]
        CommunicationError = 63,
        [LocalizedDescriptionAttribute("ServerDeclinedPartialAuthorization", typeof(EcrErrors))]
        [Description("DP")]
        DeclinedPartialAuthorization = 64,
        [LocalizedDescriptionAttribute("ServerUncompletedPreauthorization", typeof(EcrErrors))]
        [Description("UP")]
        UncompletedPreauthorization = 65,
        [LocalizedDescriptionAttribute("ServerUserCancelled", typeof(EcrErrors))]
        [Description("UC")]
        UserCancelled = 66,
        [LocalizedDescriptionAttribute("ServerInsufficientAssets", typeof(EcrErrors))]
        [Description("IF")]
        InsufficientFunds = 67,
        [LocalizedDescriptionAttribute("ServerInvalidMac", typeof(EcrErrors))]
        [Description("IM")]
        InvalidMac = 68,
        [LocalizedDescriptionAttribute("ServerProcessingError", typeof(EcrErrors))]
        [Description("PE")]
        ProcessingError = 69,
        [LocalizedDescriptionAttribute("ServerMissingProducts", typeof(EcrErrors))]
        [Description("PR")]
        MissingProducts = 70,
        /// <summary>
        /// The three Hpos members ("HE", "HP", "HS") each have their own resource key, unlike the
        /// shared keys above.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerHposErrorEmptyBatch", typeof(EcrErrors))]
        [Description("HE")]
        HposErrorEmptyBatch = 71,
        [LocalizedDescriptionAttribute("ServerHposError", typeof(EcrErrors))]
        [Description("HP")]
        HposError = 72,
        [LocalizedDescriptionAttribute("ServerHposErrorWrongPid", typeof(EcrErrors))]
        [Description("HS")]
        HposErrorWrongPid = 73,
        [LocalizedDescriptionAttribute("ServerPinNotEntered", typeof(EcrErrors))]
        [Description("NP")]
        PinNotEntered = 74,
        [LocalizedDescriptionAttribute("ServerWrongCountryCode", typeof(EcrErrors))]
        [Description("CC")]
        WrongCountryCode = 75,
        [LocalizedDescriptionAttribute("ServerEncryptionError", typeof(EcrErrors))]
        [Description("EE")]
        EncryptionError = 76,
        [LocalizedDescriptionAttribute("ServerOnlyLastTransactionCanBeVoided", typeof(EcrErrors))]
        [Description("LI")]
        OnlyLastTransactionCanBeVoided = 77,
        [LocalizedDescriptionAttribute("ServerMissingPinblock", typeof(EcrErrors))]
        [Description("AE")]
        MissingPinblock2 = 78,
        [LocalizedDescriptionAttribute("ServerUnsetAdvice", typeof(EcrErrors))]
        [Description("UA")]
        UnsetAdvice = 79,
        [LocalizedDescriptionAttribute("ServerWrongMacKeyLength", typeof(EcrErrors))]
        [Description("WM")]
        WrongMacKeyLength = 80,
        [LocalizedDescriptionAttribute("ServerWrongPinKeyLength", typeof(EcrErrors))]
        [Description("WP")]
        WrongPinKeyLength = 81,
        [LocalizedDescriptionAttribute("ServerWrongDataKeyLength", typeof(EcrErrors))]
        [Description("WD")]
        WrongDataKeyLength = 82,
        /// <summary>
        /// ApprovedOfflineTransaction holds the highest value, 83. A member appended after it
        /// continues at 84 to keep the values consecutive. Its Description must not repeat an
        /// existing code, or a lookup by code would stop identifying a single member.
        /// </summary>
        [LocalizedDescriptionAttribute("ServerApprovedOfflineTransaction", typeof(EcrErrors))]
        [Description("OF")]
        ApprovedOfflineTransaction = 83
    }
}
