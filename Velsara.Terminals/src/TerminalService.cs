/*
 * Fronts one payment terminal: from TerminalSettings.PaymentTerminalType it picks a client
 * implementation, creates and initializes it on first use, and forwards payment, reversal and
 * connection-test calls to it unchanged. Construction registers the instance with
 * SilentExceptionHandler, so exceptions reported there are appended to SilentExceptions of the
 * most recently constructed service. The client is cached after first access, so later changes to
 * TerminalSettings do not reach it.
 */
using Velsara.Terminals.Clients.PaymentTerminals;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velsara.Terminals
{
    public class TerminalService
    {
        /// <summary>
        /// Backing field for the lazily built client; null until PaymentTerminalClient is first
        /// read.
        /// </summary>
        private IPaymentTerminalClient paymentTerminalClient;

        /// <summary>
        /// Creates and initializes the client on first read and returns that same instance
        /// afterwards, so every forwarding method shares one client.
        /// </summary>
        private IPaymentTerminalClient PaymentTerminalClient
        {
            get
            {
                if (this.paymentTerminalClient is null)
                {
                    this.paymentTerminalClient = this.GetTerminalClientInstance();
                }

                return this.paymentTerminalClient;
            }
        }

        /// <summary>
        /// Filled by SilentExceptionHandler.LogException while this service is its registered
        /// target; nothing here clears it.
        /// </summary>
        public List<Exception> SilentExceptions { get; }

        public ITerminalSettings TerminalSettings { get; set; }

        public TerminalService(ITerminalSettings terminalSettings)
        {
            this.TerminalSettings = terminalSettings;
            this.SilentExceptions = new List<Exception>();
            // Replaces any earlier registration, because the handler keeps a single weak
            // reference.
            SilentExceptionHandler.RegisterTarget(this);
        }

        public TerminalService(ITerminalSettings terminalSettings, Action<IPaymentTerminalLogData> clientLogger)
            : this(terminalSettings)
        {
            // Runs after the chained constructor has set TerminalSettings, which the getter needs;
            // reading the property here builds the client now instead of on the first call, so the
            // logger can be attached.
            this.PaymentTerminalClient.ClientLogger = clientLogger;
        }

        /// <summary>
        /// Process payment and/or check the connection.
        /// </summary>
        /// <param name="terminalData">Use <see cref="TestConnection"/> to check the connection only.</param>
        public async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData terminalData)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            return await this.PaymentTerminalClient
                .ProcessPayment(terminalData)
                .ConfigureAwait(false);
        }

        public async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData terminalData)
        {
            return await this.PaymentTerminalClient
                .ProcessReversal(terminalData)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Check the connection without processing the payment.
        /// </summary>
        public async Task<TestTerminalResult> TestConnection()
        {
            return await this.PaymentTerminalClient
                .TestConnection()
                .ConfigureAwait(false);
        }

        private IPaymentTerminalClient GetTerminalClientInstance()
        {
            IPaymentTerminalClient terminalClient = this.CreatePaymentTerminalClientInstance();
            // Init receives the settings as they are at this first access.
            terminalClient.Init(this.TerminalSettings);
            return terminalClient;
        }

        private IPaymentTerminalClient CreatePaymentTerminalClientInstance()
        {
            // TerminalUtils.GetPaymentTerminalDefaultPort handles the same nine types, so a new
            // type needs a case in both; any other value throws NotImplementedException.
            switch (this.TerminalSettings.PaymentTerminalType)
            {
                case Enums.PaymentTerminalTypeEnum.IngenicoCsob:
                    return new BProtocolUdpCsobIngenicoPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.IngenicoUnicredit:
                    return new EcrTcpUnicreditIngenicoPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.IngenicoMoneta:
                    return new EcrTcpMonetaIngenicoPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.YomaniKb:
                    return new BProtocolTcpKbYomaniPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.YomaniKbSmartPay:
                    return new BProtocolTcpKbYomaniSmartPayPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.SunmiNexo:
                    return new NexoHttpSunmiPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.IngenicoCsGpe:
                    return new BProtocolTcpCsIngenicoPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.NexgoComGate:
                    // For this type and the next, IsTerminalIntegratedInDevice selects between two
                    // clients: false returns the first, true the second.
                    if (!this.TerminalSettings.IsTerminalIntegratedInDevice)
                    {
                        return new GsaHttpComGateNexgoPaymentTerminalClient();
                    }
                    return new MplusIntentComGateNexgoPaymentTerminalClient();
                case Enums.PaymentTerminalTypeEnum.PaxCsob:
                    if (!this.TerminalSettings.IsTerminalIntegratedInDevice)
                    {
                        return new BProtocolUdpCsobPaxPaymentTerminalClient();
                    }
                    return new MpasIntentCsobPaxPaymentTerminalClient();
                default:
                    throw new NotImplementedException($"Payment terminal {this.TerminalSettings.PaymentTerminalType} is not implemented.");
            }
        }
    }
}
