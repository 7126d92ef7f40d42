/*
 * Runs the terminal service against a BProtocolTerminal listening on the loopback address. The
 * tests check both the results the service builds and the transaction types the terminal received.
 * Each test creates its own terminal in a using block, so it is disposed when the test ends, and
 * points a fresh service at its port. Approval, decline, reversal and connection test go over the
 * network. One test instead marks the terminal as integrated in the device and answers through a
 * stub payment app, to check how a failure reply is reported to the user.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PaymentTerminal;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using Velsara.Terminals;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models;
using Velsara.Terminals.Models.TerminalData;
using Xunit;

namespace Enterprise.Tests.Terminals
{
    public class BProtocolPaymentTests
    {
        /// <summary>
        /// Builds a service for this terminal's port with the terminal type that all the network
        /// tests here use.
        /// </summary>
        private static TerminalService CreateService(BProtocolTerminal terminal)
        {
            return new TerminalService(new TerminalSettings
            {
                IpAddress = "127.0.0.1",
                Port = terminal.Port,
                ErcIdentification = "R1",
                PaymentTerminalType = PaymentTerminalTypeEnum.YomaniKb
            });
        }

        [Fact]
        public async Task Payment_WithinTheLimit_IsApprovedAndConfirmed()
        {
            using (var terminal = new BProtocolTerminal())
            {
                // 123.45 lies within the amount the terminal approves; the decline test uses
                // 10000.01 to go over it.
                var result = await CreateService(terminal).ProcessPayment(new PaymentTerminalData { TotalAmount = 123.45m, DocumentNumber = "PR-1" });

                Assert.True(result.Success);
                Assert.Equal("000", result.ResponseCodeAndMessage);
                Assert.False(string.IsNullOrEmpty(result.ApprovalCode));
                Assert.EndsWith(result.PrimaryAccountNumber.Substring(result.PrimaryAccountNumber.Length - 4), result.VariableSymbol);
                // Variable symbol: transaction day, the terminal id from the answer, the card's last four digits.
                Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd") + "TERM0001", result.VariableSymbol);
                // The purchase, then the confirmation of its result.
                await Task.Delay(200);
                // Read only after the pause, which gives the terminal time to record the
                // confirmation frame.
                Assert.Equal(new[] { "00", "" }, terminal.ReceivedTransactionTypes);
            }
        }

        [Fact]
        public async Task Payment_OverTheLimit_IsDeclinedWithTheTerminalsCode()
        {
            using (var terminal = new BProtocolTerminal())
            {
                // Over the limit the terminal declines. The result is expected to carry response
                // code 051 followed by " - " and a message, and neither an approval code nor a
                // variable symbol.
                var result = await CreateService(terminal).ProcessPayment(new PaymentTerminalData { TotalAmount = 10000.01m, DocumentNumber = "PR-2" });

                Assert.False(result.Success);
                Assert.StartsWith("051 - ", result.ResponseCodeAndMessage);
                Assert.Null(result.ApprovalCode);
                Assert.Null(result.VariableSymbol);
            }
        }

        [Fact]
        public async Task Reversal_SendsTheTransactionTypeFirst()
        {
            using (var terminal = new BProtocolTerminal())
            {
                // The list is locked both when Log adds to it and when the test searches it, so it
                // is never read while a line is being added.
                var frames = new List<string>();
                terminal.Log = line => { lock (frames) frames.Add(line); };
                var result = await CreateService(terminal).ProcessReversal(new ReversalTerminalData { TotalAmount = 123.45m, ApprovalCode = "000001" });

                Assert.True(result.Success);
                // The reversal is expected to be logged with its transaction type T=10 at the
                // start of the description.
                lock (frames) Assert.Contains(frames, f => f.StartsWith("received: reversal (T=10, "));
            }
        }

        /// <summary>
        /// The payment app on the device, answering every request with the same text.
        /// </summary>
        private class PaymentApp : IDirectPaymentTerminalService
        {
            /// <summary>
            /// Returned as the value of an OK result for every request, whatever was sent and in
            /// whichever protocol.
            /// </summary>
            public string Answer { get; set; }

            public Task<CommonOperationResult<string>> SendDataDirectlyToPaymentTerminal(string dataToSend, DirectPaymentTerminalDataProtocolEnum directPaymentTerminalDataProtocol) =>
                Task.FromResult(CommonOperationResult.OkWithValue(Answer));
        }

        [Fact]
        public async Task IntegratedPayment_FailedByTheTerminal_TellsTheFailureNotAWrongPin()
        {
            // No BProtocolTerminal here: with IsTerminalIntegratedInDevice set, the request is
            // expected to go to the DirectPaymentTerminalService stub.
            var service = new TerminalService(new TerminalSettings
            {
                IpAddress = "127.0.0.1",
                PaymentTerminalType = PaymentTerminalTypeEnum.PaxCsob,
                IsTerminalIntegratedInDevice = true,
                DirectPaymentTerminalService = new PaymentApp { Answer = "{\"Result\":\"1\",\"RespMessage\":\"TXN failed\"}" }
            });

            // The stub's JSON answer has Result "1" with a failure message, which the service must
            // report as a failed transaction.
            var result = await service.ProcessPayment(new PaymentTerminalData { TotalAmount = 10m, DocumentNumber = "PR-3" });

            Assert.False(result.Success);
            Assert.Equal("Response code transaction failed", result.FullResponseMessageForUser);
        }

        [Fact]
        public async Task TestConnection_AnsweredByTheTerminal_Succeeds()
        {
            using (var terminal = new BProtocolTerminal())
            {
                var result = await CreateService(terminal).TestConnection();

                Assert.True(result.Success);
                // A connection test sends a single frame of type "80" and nothing else.
                Assert.Equal(new[] { "80" }, terminal.ReceivedTransactionTypes);
            }
        }
    }
}
