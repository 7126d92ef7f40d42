using System;
using System.ComponentModel;
using Velsara.Common.Attributes;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Enums.Ecr
{
    /// <summary>
    /// Ecr response code
    /// </summary>
    internal enum EcrTransactionResponseCodeEnum
    {
        /// <summary>
        /// Default value
        /// </summary>
        [Description("")]
        [LocalizedDescription(nameof(EcrErrors.TransactionEnumDefaultValue), typeof(EcrErrors))]
        Default,
        /// <summary>
        /// Successful transaction
        /// </summary>
        [Description("00")]
        [LocalizedDescription(nameof(EcrErrors.TransactionSuccessful), typeof(EcrErrors))]
        TransactionSuccessful,
        /// <summary>
        /// Unsuccessful transaction
        /// </summary>
        [Description("01")]
        [LocalizedDescription(nameof(EcrErrors.TransactionTransactionFailed), typeof(EcrErrors))]
        TransactionFailed,
        /// <summary>
        /// Device is busy
        /// </summary>
        [Description("02")]
        [LocalizedDescription(nameof(EcrErrors.TransactionDeviceIsBusy), typeof(EcrErrors))]
        DeviceIsBusy,
        /// <summary>
        /// Bad acquiring bank, hostname
        /// </summary>
        [Description("03")]
        [LocalizedDescription(nameof(EcrErrors.TransactionIncorrectAcquirer), typeof(EcrErrors))]
        IncorrectAcquirer,
        /// <summary>
        /// Unknown transaction
        /// </summary>
        [Description("04")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUnknownTransaction), typeof(EcrErrors))]
        UnknownTransaction,
        /// <summary>
        /// Transaction partially sucessful
        /// </summary>
        [Description("05")]
        [LocalizedDescription(nameof(EcrErrors.TransactionPartiallySucceeded), typeof(EcrErrors))]
        PartiallySucceeded,
        /// <summary>
        /// Error in communication
        /// </summary>
        [Description("06")]
        [LocalizedDescription(nameof(EcrErrors.TransactionDeviceRequestError), typeof(EcrErrors))]
        DeviceRequestError,
        /// <summary>
        /// User abort
        /// </summary>
        [Description("07")]
        [LocalizedDescription(nameof(EcrErrors.TransactionTransactionAborted), typeof(EcrErrors))]
        TransactionAborted,
        /// <summary>
        /// Opened transaction auth
        /// </summary>
        [Description("09")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUncompletedPreAuthorization), typeof(EcrErrors))]
        UncompletedPreAuthorization,
        /// <summary>
        /// Opened closeday
        /// </summary>
        [Description("10")]
        [LocalizedDescription(nameof(EcrErrors.TransactionBatchIsPending), typeof(EcrErrors))]
        BatchIsPending,
        /// <summary>
        /// Memory is almost full
        /// </summary>
        [Description("11")]
        [LocalizedDescription(nameof(EcrErrors.TransactionAlmostFullMemory), typeof(EcrErrors))]
        AlmostFullMemory,
        /// <summary>
        /// Printer ran out of paper
        /// </summary>
        [Description("12")]
        [LocalizedDescription(nameof(EcrErrors.TransactionPrinterPaperRanOut), typeof(EcrErrors))]
        PrinterPaperRanOut,
        /// <summary>
        /// User cancelled
        /// </summary>
        [Description("19")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUserCancelled), typeof(EcrErrors))]
        UserCancelled,
        /// <summary>
        /// Card read error
        /// </summary>
        [Description("20")]
        [LocalizedDescription(nameof(EcrErrors.TransactionErrorReadingCard), typeof(EcrErrors))]
        ErrorReadingCard,
        /// <summary>
        /// Card missing in reader
        /// </summary>
        [Description("21")]
        [LocalizedDescription(nameof(EcrErrors.TransactionCardNotInserted), typeof(EcrErrors))]
        CardNotInserted,
        /// <summary>
        /// Unsupported card
        /// </summary>
        [Description("22")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUnsupportedCard), typeof(EcrErrors))]
        UnsupportedCard,
        /// <summary>
        /// Invalid card
        /// </summary>
        [Description("23")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidCard), typeof(EcrErrors))]
        InvalidCard,
        /// <summary>
        /// Manual card data entry denied
        /// </summary>
        [Description("24")]
        [LocalizedDescription(nameof(EcrErrors.TransactionManualEntryNotAllowed), typeof(EcrErrors))]
        ManualEntryNotAllowed,
        /// <summary>
        /// Expired card
        /// </summary>
        [Description("25")]
        [LocalizedDescription(nameof(EcrErrors.TransactionExpiredCard), typeof(EcrErrors))]
        ExpiredCard,
        /// <summary>
        /// Card not activated yet, still not usable
        /// </summary>
        [Description("26")]
        [LocalizedDescription(nameof(EcrErrors.TransactionPreValidCard), typeof(EcrErrors))]
        PreValidCard,
        /// <summary>
        /// Incorrect card data entered manualy
        /// </summary>
        [Description("27")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidManualEntry), typeof(EcrErrors))]
        InvalidManualEntry,
        /// <summary>
        /// Unsupported country
        /// </summary>
        [Description("28")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidCountry), typeof(EcrErrors))]
        InvalidCountry,
        /// <summary>
        /// Incorrectly entered telephone number
        /// </summary>
        [Description("29")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidPhoneNumber), typeof(EcrErrors))]
        InvalidPhoneNumber,
        /// <summary>
        /// Cannot identify phone operator
        /// </summary>
        [Description("30")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUnknownPhoneOperator), typeof(EcrErrors))]
        UnknownPhoneOperator,
        /// <summary>
        /// Bad count of bar code characters
        /// </summary>
        [Description("31")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidBarCodeLength), typeof(EcrErrors))]
        InvalidBarCodeLength,
        /// <summary>
        /// Transaction in diferent money currency than terminal
        /// </summary>
        [Description("32")]
        [LocalizedDescription(nameof(EcrErrors.TransactionWrongCurrency), typeof(EcrErrors))]
        WrongCurrency,
        /// <summary>
        /// Opened transaction or closeday
        /// </summary>
        [Description("40")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInitNotAllowedSettleFirst), typeof(EcrErrors))]
        InitNotAllowedSettleFirst,
        /// <summary>
        /// Bad invoice number
        /// </summary>
        [Description("50")]
        [LocalizedDescription(nameof(EcrErrors.TransactionBadInvoiceNumber), typeof(EcrErrors))]
        BadInvoiceNumber,
        /// <summary>
        /// Incorrect payment amount, out of limits
        /// </summary>
        [Description("51")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidAmount), typeof(EcrErrors))]
        InvalidAmount,
        /// <summary>
        /// There are no totals for the closeday period
        /// </summary>
        [Description("52")]
        [LocalizedDescription(nameof(EcrErrors.TransactionNoBatchTotals), typeof(EcrErrors))]
        NoBatchTotals,
        /// <summary>
        /// Invalid pin
        /// </summary>
        [Description("53")]
        [LocalizedDescription(nameof(EcrErrors.TransactionInvalidPin), typeof(EcrErrors))]
        InvalidPin,
        /// <summary>
        /// Limit of incorrect pin trials
        /// </summary>
        [Description("54")]
        [LocalizedDescription(nameof(EcrErrors.TransactionPinLimitExceeded), typeof(EcrErrors))]
        PinLimitExceeded,
        /// <summary>
        /// For GSA, it is not possible to change amount for CASH BACK
        /// </summary>
        [Description("55")]
        [LocalizedDescription(nameof(EcrErrors.TransactionChangeOfAmountNotAllowed), typeof(EcrErrors))]
        ChangeOfAmountNotAllowed,
        /// <summary>
        /// Already voided transaction
        /// </summary>
        [Description("56")]
        [LocalizedDescription(nameof(EcrErrors.TransactionAlreadyVoided), typeof(EcrErrors))]
        AlreadyVoided,
        /// <summary>
        /// Internal system id duplicity
        /// </summary>
        [Description("57")]
        [LocalizedDescription(nameof(EcrErrors.TransactionSystemNumberDuplicity), typeof(EcrErrors))]
        SystemNumberDuplicity,
        /// <summary>
        /// Internal system id missing in propper format
        /// </summary>
        [Description("58")]
        [LocalizedDescription(nameof(EcrErrors.TransactionSystemNumberMissing), typeof(EcrErrors))]
        SystemNumberMissing,
        /// <summary>
        /// For CASH BACK the payment must bee over 10CZK
        /// </summary>
        [Description("60")]
        [LocalizedDescription(nameof(EcrErrors.TransactionAmountTooLowForCashBack), typeof(EcrErrors))]
        AmountTooLowForCashBack,
        /// <summary>
        /// Usualy karta nepodporuje požovane služby 
        /// </summary>
        [Description("61")]
        [LocalizedDescription(nameof(EcrErrors.TransactionCashbackNotAllowed), typeof(EcrErrors))]
        CashbackNotAllowed,
        /// <summary>
        /// Překročen maximální denní limit pro CashBack u dané karty
        /// </summary>
        [Description("62")]
        [LocalizedDescription(nameof(EcrErrors.TransactionMaximumCashbackAmountExceeded), typeof(EcrErrors))]
        MaximumCashbackAmountExceeded,
        /// <summary>
        /// Code 63, with no summary of its own; like every member here, the Description attribute
        /// holds the two-character code text and LocalizedDescription names the resource entry
        /// shown to the user.
        /// </summary>
        [Description("63")]
        [LocalizedDescription(nameof(EcrErrors.TransactionCashbackAmountToLow), typeof(EcrErrors))]
        CashbackAmountToLow,
        /// <summary>
        /// nelze pohybovat s peněžní zálohou
        /// </summary>
        [Description("70")]
        [LocalizedDescription(nameof(EcrErrors.TransactionVoidNotAllowed), typeof(EcrErrors))]
        VoidNotAllowed,
        /// <summary>
        /// neexistující PID transakce
        /// </summary>
        [Description("71")]
        [LocalizedDescription(nameof(EcrErrors.TransactionNotTransactionToAbort), typeof(EcrErrors))]
        NotTransactionToAbort,
        /// <summary>
        /// Vstupní parametry s PID nesouhlasí
        /// </summary>
        [Description("72")]
        [LocalizedDescription(nameof(EcrErrors.TransactionPidDoesNotMatch), typeof(EcrErrors))]
        PidDoesNotMatch,
        /// <summary>
        /// Karta odebrána před dokončením transakce
        /// </summary>
        [Description("75")]
        [LocalizedDescription(nameof(EcrErrors.TransactionCardRemoved), typeof(EcrErrors))]
        CardRemoved,
        /// <summary>
        /// Platba za produkty, které jsou zakázány 
        /// </summary>
        [Description("80")]
        [LocalizedDescription(nameof(EcrErrors.TransactionProductsNotAllowed), typeof(EcrErrors))]
        ProductsNotAllowed,
        /// <summary>
        /// Chyba SAM Modulu
        /// </summary>
        [Description("81")]
        [LocalizedDescription(nameof(EcrErrors.TransactionUnsupportedSamModule), typeof(EcrErrors))]
        UnsupportedSamModule
    }
}
