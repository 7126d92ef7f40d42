/*
 * Moneta variant of the ECR TCP client for Ingenico terminals: it builds the variable symbol from
 * the document number and reports the requested symbol back in payment results.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    class EcrTcpMonetaIngenicoPaymentTerminalClient : EcrTcpPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.IngenicoMoneta;

        /// <summary>
        /// Derives the symbol through MonetaEcrVariableSymbolService from a data object that
        /// carries only the document number.
        /// </summary>
        protected override string GetVariableSymbolIfNeeded(string documentNumber)
        {
            var variableSymbolData = new VariableSymbolFromDocumentNumberData
            {
                DocumentNumber = documentNumber
            };
            return new MonetaEcrVariableSymbolService().CreateVariableSymbol(variableSymbolData);
        }

        /// <summary>
        /// Overwrites any symbol already in the result with the one sent in the request.
        /// </summary>
        protected override void ResetVariableSymbolIfNeeded(PaymentTerminalResult paymentTerminalResult, string variableSymbolFromRequest)
        {
            paymentTerminalResult.VariableSymbol = variableSymbolFromRequest;
        }
    }
}
