namespace Velsara.Terminals.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velsara.Terminals.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string EntireMessageWasNotReceivedFromTerminal {
            get {
                return ResourceManager.GetString("EntireMessageWasNotReceivedFromTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToConfirmResultOfPaymentOnTheTerminalPaymentHasNotBeenMade1 {
            get {
                return ResourceManager.GetString("FailedToConfirmResultOfPaymentOnTheTerminalPaymentHasNotBeenMade1", resourceCulture);
            }
        }
        
        internal static string FailedToConnectToPaymentTerminalInTimeInterval {
            get {
                return ResourceManager.GetString("FailedToConnectToPaymentTerminalInTimeInterval", resourceCulture);
            }
        }
        
        internal static string FailedToConnectToTerminal {
            get {
                return ResourceManager.GetString("FailedToConnectToTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToConnectToTerminalTerminalDidNotConfirmConnection {
            get {
                return ResourceManager.GetString("FailedToConnectToTerminalTerminalDidNotConfirmConnection", resourceCulture);
            }
        }
        
        internal static string FailedToGetLastTransactionInformation {
            get {
                return ResourceManager.GetString("FailedToGetLastTransactionInformation", resourceCulture);
            }
        }
        
        internal static string FailedToGetListOfSuccessfulTransactions {
            get {
                return ResourceManager.GetString("FailedToGetListOfSuccessfulTransactions", resourceCulture);
            }
        }
        
        internal static string FailedToGetPaymentConfirmationInformationOnTheTerminal {
            get {
                return ResourceManager.GetString("FailedToGetPaymentConfirmationInformationOnTheTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToGetPaymentStatusInformationOnTheTerminalPaymentHasNotBeenMade {
            get {
                return ResourceManager.GetString("FailedToGetPaymentStatusInformationOnTheTerminalPaymentHasNotBeenMade", resourceCulture);
            }
        }
        
        internal static string FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade {
            get {
                return ResourceManager.GetString("FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade", resourceCulture);
            }
        }
        
        internal static string FailedToGetTerminalInformation {
            get {
                return ResourceManager.GetString("FailedToGetTerminalInformation", resourceCulture);
            }
        }
        
        internal static string FailedToGetTerminalStateInformation {
            get {
                return ResourceManager.GetString("FailedToGetTerminalStateInformation", resourceCulture);
            }
        }
        
        internal static string FailedToInitiatePaymentTransactionPleaseResendThePaymentLater {
            get {
                return ResourceManager.GetString("FailedToInitiatePaymentTransactionPleaseResendThePaymentLater", resourceCulture);
            }
        }
        
        internal static string FailedToLoadCardWithinTimeout {
            get {
                return ResourceManager.GetString("FailedToLoadCardWithinTimeout", resourceCulture);
            }
        }
        
        internal static string FailedToOpenConnectionToTerminal {
            get {
                return ResourceManager.GetString("FailedToOpenConnectionToTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToPrepareRequestForTerminal {
            get {
                return ResourceManager.GetString("FailedToPrepareRequestForTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToProcessCancelLastTransaction {
            get {
                return ResourceManager.GetString("FailedToProcessCancelLastTransaction", resourceCulture);
            }
        }
        
        internal static string FailedToProcessPaymentResponseFromTerminal {
            get {
                return ResourceManager.GetString("FailedToProcessPaymentResponseFromTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToProcessResponseFromTerminal {
            get {
                return ResourceManager.GetString("FailedToProcessResponseFromTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToProcessTerminalConnectionCheckResponse {
            get {
                return ResourceManager.GetString("FailedToProcessTerminalConnectionCheckResponse", resourceCulture);
            }
        }
        
        internal static string FailedToProcessTerminalHeader {
            get {
                return ResourceManager.GetString("FailedToProcessTerminalHeader", resourceCulture);
            }
        }
        
        internal static string FailedToProcessTerminalHealthCheckResponse {
            get {
                return ResourceManager.GetString("FailedToProcessTerminalHealthCheckResponse", resourceCulture);
            }
        }
        
        internal static string FailedToReadResponseFromTerminal {
            get {
                return ResourceManager.GetString("FailedToReadResponseFromTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToReadResponseFromTerminalInGivenTimeInterval {
            get {
                return ResourceManager.GetString("FailedToReadResponseFromTerminalInGivenTimeInterval", resourceCulture);
            }
        }
        
        internal static string FailedToReadServerResponseCode {
            get {
                return ResourceManager.GetString("FailedToReadServerResponseCode", resourceCulture);
            }
        }
        
        internal static string FailedToReadTerminalResponseCode {
            get {
                return ResourceManager.GetString("FailedToReadTerminalResponseCode", resourceCulture);
            }
        }
        
        internal static string FailedToReadTransactionDateAndTime {
            get {
                return ResourceManager.GetString("FailedToReadTransactionDateAndTime", resourceCulture);
            }
        }
        
        internal static string FailedToReadVariableSymbol {
            get {
                return ResourceManager.GetString("FailedToReadVariableSymbol", resourceCulture);
            }
        }
        
        internal static string FailedToReceiveResponseFromTerminal {
            get {
                return ResourceManager.GetString("FailedToReceiveResponseFromTerminal", resourceCulture);
            }
        }
        
        internal static string FailedToSendRequestToPaymentApplication {
            get {
                return ResourceManager.GetString("FailedToSendRequestToPaymentApplication", resourceCulture);
            }
        }
        
        internal static string FailedToSendTerminalRequest {
            get {
                return ResourceManager.GetString("FailedToSendTerminalRequest", resourceCulture);
            }
        }
        
        internal static string FailedToStartCancelPaymentTheCancellationOfThePaymentHasNotBeenMade {
            get {
                return ResourceManager.GetString("FailedToStartCancelPaymentTheCancellationOfThePaymentHasNotBeenMade", resourceCulture);
            }
        }
        
        internal static string HostTransactionIdInTheResponseFromTerminalIsDifferentFromTheHostTransactionIdInTheRequestToTerminal {
            get {
                return ResourceManager.GetString("HostTransactionIdInTheResponseFromTerminalIsDifferentFromTheHostTransactionIdInTheRequestT" +
                        "oTerminal", resourceCulture);
            }
        }
        
        internal static string IncorrectUrlFormatPleaseCheckYourTerminalSettings {
            get {
                return ResourceManager.GetString("IncorrectUrlFormatPleaseCheckYourTerminalSettings", resourceCulture);
            }
        }
        
        internal static string NoTransactionFoundToCheckStatusPaymentHasNotBeenMade {
            get {
                return ResourceManager.GetString("NoTransactionFoundToCheckStatusPaymentHasNotBeenMade", resourceCulture);
            }
        }
        
        internal static string NoTransactionFoundToConfirmPaymentHasNotBeenMade {
            get {
                return ResourceManager.GetString("NoTransactionFoundToConfirmPaymentHasNotBeenMade", resourceCulture);
            }
        }
        
        internal static string NotSelected {
            get {
                return ResourceManager.GetString("NotSelected", resourceCulture);
            }
        }
        
        internal static string PaymentTerminalDoesNotHaveInternetAccess {
            get {
                return ResourceManager.GetString("PaymentTerminalDoesNotHaveInternetAccess", resourceCulture);
            }
        }
        
        internal static string ReadResponseFailed {
            get {
                return ResourceManager.GetString("ReadResponseFailed", resourceCulture);
            }
        }
        
        internal static string ResponseFromTerminalWasNotProcessedCorrectly {
            get {
                return ResourceManager.GetString("ResponseFromTerminalWasNotProcessedCorrectly", resourceCulture);
            }
        }
        
        internal static string ResponseHeaderFromTerminalDoesNotMatchHeaderOfRequestToTerminal {
            get {
                return ResourceManager.GetString("ResponseHeaderFromTerminalDoesNotMatchHeaderOfRequestToTerminal", resourceCulture);
            }
        }
        
        internal static string SendRequestFailed {
            get {
                return ResourceManager.GetString("SendRequestFailed", resourceCulture);
            }
        }
        
        internal static string SendRequestFailedWithinTimeout {
            get {
                return ResourceManager.GetString("SendRequestFailedWithinTimeout", resourceCulture);
            }
        }
        
        internal static string ServerResponse {
            get {
                return ResourceManager.GetString("ServerResponse", resourceCulture);
            }
        }
        
        internal static string ThePaymentTerminalIsBusyPleaseCancelThePaymentLater {
            get {
                return ResourceManager.GetString("ThePaymentTerminalIsBusyPleaseCancelThePaymentLater", resourceCulture);
            }
        }
        
        internal static string ThePaymentTerminalIsBusyPleaseResendThePaymentLater {
            get {
                return ResourceManager.GetString("ThePaymentTerminalIsBusyPleaseResendThePaymentLater", resourceCulture);
            }
        }
        
        internal static string ThePaymentTerminalReportsThatTheUserIsNotAuthorized {
            get {
                return ResourceManager.GetString("ThePaymentTerminalReportsThatTheUserIsNotAuthorized", resourceCulture);
            }
        }
        
        internal static string ThereWasServerErrorOnThePaymentTerminal {
            get {
                return ResourceManager.GetString("ThereWasServerErrorOnThePaymentTerminal", resourceCulture);
            }
        }
        
        internal static string TransactionIdInTheResponseFromTerminalIsDifferentFromTheTransactionIdInTheRequestToTerminal {
            get {
                return ResourceManager.GetString("TransactionIdInTheResponseFromTerminalIsDifferentFromTheTransactionIdInTheRequestToTermi" +
                        "nal", resourceCulture);
            }
        }
        
        internal static string TransactionIdInTheResponseFromTheTerminalIsEmpty {
            get {
                return ResourceManager.GetString("TransactionIdInTheResponseFromTheTerminalIsEmpty", resourceCulture);
            }
        }
        
        internal static string TransactionIdInTheTerminalRequestIsEmpty {
            get {
                return ResourceManager.GetString("TransactionIdInTheTerminalRequestIsEmpty", resourceCulture);
            }
        }
        
        internal static string UnknownResponseTypeFromPaymentTerminal {
            get {
                return ResourceManager.GetString("UnknownResponseTypeFromPaymentTerminal", resourceCulture);
            }
        }
    }
}
