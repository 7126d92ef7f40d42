/*
 * Links sale voucher payments to a card payment terminal configured in the device settings.
 * UpdatePaymentTerminalStatusByPaymentTypeAsync uses FindValidBankAccountByPaymentType to look for
 * a bank account whose terminal type matches the device, then switches the payment between
 * DoNotSend and Waiting. TestConnection and SendSaleVoucherPaymentToPaymentTerminal both build
 * TerminalSettings from App.Session.DeviceSettings through CreateAndCheckPaymentTerminalSettings
 * and call a new Velsara.Terminals.TerminalService. Sending moves the payment to InProgress, then
 * to Success, or back to Waiting on failure, and logs an event for each outcome.
 */
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using MvvmCross;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models;
using Velsara.Terminals.Models.TerminalData;
using System;
using System.Linq;
using System.Threading.Tasks;
using DataModels = Pohoda.Core.DataModels;

namespace Pohoda.Core.PaymentTerminals
{
	[IocRegisterIncludingInterfacesAsMultiInstance]
	public class PaymentTerminalService
	{
		public async Task UpdatePaymentTerminalStatusByPaymentTypeAsync(DataModels.SaleVoucherPayment saleVoucherPayment, Guid? paymentTypeId, Guid? centreId)
		{
			// This is null when the device uses no terminal, when the payment type is not a card
			// type, or when no matching bank account exists.
			var newBankAccountGuid = await FindValidBankAccountByPaymentType(paymentTypeId, centreId);

			// Platny paymentType i bankAccount - status se neplatny na ceka
			if (!newBankAccountGuid.IsNullOrEmpty()
				&& saleVoucherPayment.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.DoNotSend))
			{
				// Example: a card payment type with a matching account and status DoNotSend
				// becomes Waiting with that account. A payment that is InProgress or Success is
				// left unchanged. A payment already Waiting keeps its previous BankAccountGuid.
				saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.Waiting;
				saleVoucherPayment.BankAccountGuid = newBankAccountGuid;
			}
			// Neplatny paymentType nebo bankAccount - status z 'ceka' na 'neplatny'
			else if (newBankAccountGuid.IsNullOrEmpty()
				&& saleVoucherPayment.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting))
			{
				saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend;
				saleVoucherPayment.BankAccountGuid = null;
			}
		}

		/// <summary>
		/// Funkce najde BankAccountGuid pokud je vybrany paymentType s kartou a terminal z nastaveni aktualni pokladny, kterym se dana BankAccount pouziva.
		/// </summary>
		/// <param name="paymentTypeId"></param>
		/// <param name="centreId"></param>
		/// <returns></returns>
		private async Task<Guid?> FindValidBankAccountByPaymentType(Guid? paymentTypeId, Guid? centreId)
		{
			if (!App.Session.DeviceSettings.IsPaymentTerminalUsed)
			{
				return null;
			}

			// This is null when there are no payment types or none has paymentTypeId; either case,
			// like a non-card type, ends the search.
			var isPaymentTypeCardType = (App.Session.PaymentTypes?.FirstOrDefault(x => x.Guid == paymentTypeId))?.IsCreditCardType();
			if (isPaymentTypeCardType == null || isPaymentTypeCardType == false)
			{
				return null;
			}

			// Je mozne vyhledavat pro vsechny pokladny, ale nevybiram pro Guid.Empty
			if (centreId == Guid.Empty)
			{
				centreId = null;
			}

			var accountingFormOfPayments = await Mvx.IoCProvider.Resolve<AccountingFormOfPaymentService>().GetAccountingFormOfPaymentsAsync(paymentTypeId, centreId);
			if (!accountingFormOfPayments.Any())
			{
				return null;
			}

			// Accounts are tried in the order returned. The first whose bank account has the same
			// terminal type as the device, compared by numeric value, wins. Example: device type
			// value 2 and accounts with values 1 then 2 return the second account's guid. An
			// account missing from App.Session.BankAccounts is skipped.
			foreach (var accountingFormOfPayment in accountingFormOfPayments)
			{
				var bankAccount = App.Session.BankAccounts.FirstOrDefault(x => x.Guid == accountingFormOfPayment.BankAccountGuid);
				if (bankAccount?.PaymentTerminalType != null
					&& App.Session.DeviceSettings.PaymentTerminalType.HasValue
					&& (int)bankAccount.PaymentTerminalType == (int)App.Session.DeviceSettings.PaymentTerminalType.Value)
				{
					return accountingFormOfPayment.BankAccountGuid;
				}
			}

			return null;
		}

		/// <summary>
		/// Pro test Setting Values pro zvolenou platebni instanci.
		/// </summary>
		/// <returns></returns>
		public async Task<CommonOperationResult> TestConnection()
		{
			// An invalid configuration returns its error result directly, without contacting any
			// terminal.
			var paymentSettings = CreateAndCheckPaymentTerminalSettings();
			if (!paymentSettings.IsOk)
			{
				return paymentSettings;
			}

			var terminalService = new Velsara.Terminals.TerminalService(paymentSettings.Value);
			var testResult = await terminalService.TestConnection();
			// Only Success is read; a failed test maps to the TerminalTestConnectionFailed text.
			return testResult.Success
				? CommonOperationResult.Ok()
				: CommonOperationResult.Error(SharedStrings.TerminalTestConnectionFailed);
		}

		/// <summary>
		/// Odeslani celkove castky prodejni tuzemske faktury na zvoleny terminal.
		/// </summary>
		/// <returns></returns>
		public async Task<CommonOperationResult> SendSaleVoucherPaymentToPaymentTerminal(DataModels.SaleVoucherPayment saleVoucherPayment, string documentNumber)
		{
			// The amount sent is the received amount in home currency, tagged with the document
			// number.
			var paymentData = new PaymentTerminalData()
			{
				TotalAmount = saleVoucherPayment.ReceivedAmountInHomeCurrency,
				DocumentNumber = documentNumber
			};

			try
			{
				// Set before the settings check; bad settings put the payment back to Waiting, so
				// it can be sent again once they are mended.
				saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.InProgress;

				var paymentSettings = CreateAndCheckPaymentTerminalSettings();
				if (!paymentSettings.IsOk)
				{
					saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.Waiting;
					return paymentSettings;
				}

				var terminalService = new Velsara.Terminals.TerminalService(paymentSettings.Value);
				var paymentResult = await terminalService.ProcessPayment(paymentData);

				// Nektery z podporovanych typu terminalu chyba
				if (!paymentResult.Success)
				{
					saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.Waiting;

					// A timeout returns the ConnectionTimedOut text and logs only an event. Other
					// failures also log an error carrying the terminal's response code and
					// message, and they return that message.
					if (paymentResult.Timeouted)
					{
						LogEventWithAttributes("TimedOutEventName", App.Session.DeviceSettings.PaymentTerminalType.ToString());
						return CommonOperationResult.Error(SharedStrings.ConnectionTimedOut);
					}

					// Loguj Chybu s ziskanou InfoZprava: "Nelze navázat spojení s terminálem."
					LogProvider.ErrorLog.LogError(LoggedError.Create(paymentResult.ResponseCodeAndMessage, GetType().Name + ".SendSaleVoucherPaymentToPaymentTerminal"));
					LogEventWithAttributes("ErrorEventName", App.Session.DeviceSettings.PaymentTerminalType.ToString());

					return CommonOperationResult.Error(paymentResult.ResponseCodeAndMessage);
				}

				// On success, the variable symbol reported by the terminal is stored on the
				// payment.
				saleVoucherPayment.PaymentTerminalStatus = PaymentTerminalStatusEnum.Success;
				saleVoucherPayment.VariableSymbol = paymentResult.VariableSymbol;
				LogEventWithAttributes("SuccessfullyEventName", App.Session.DeviceSettings.PaymentTerminalType.ToString());
				return CommonOperationResult.Ok();
			}
			catch (Exception ex)
			{
				// Any exception thrown inside the try, including one from the terminal call, is
				// logged as an error and as an event and is reported with a generic text.
				LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".SendSaleVoucherPaymentToPaymentTerminal"));
				LogEventWithAttributes("ErrorEventName", App.Session.DeviceSettings.PaymentTerminalType.ToString());
				return CommonOperationResult.Error(SharedStrings.ErrorOccurredWhileSendingToTerminal);
			}
		}

		/// <summary>
		/// The message argument is used as the event name. CreateWithIdentification adds user,
		/// company, device and OS details, and TerminalType is added last.
		/// </summary>
		private void LogEventWithAttributes(string message, string terminalTypeName)
		{
			LogProvider.EventLog
						.LogEvent(LoggedEvent.CreateWithIdentification(message)
											 .WithEventProperty("TerminalType", terminalTypeName));
		}

		private CommonOperationResult<TerminalSettings> CreateAndCheckPaymentTerminalSettings()
		{
			// The null-conditional read gives a null port when DeviceSettings is null, so the
			// single check below covers missing settings, a missing port and a missing terminal
			// type. The IP address and terminal id are copied without being checked.
			var port = App.Session.DeviceSettings?.PaymentTerminalPort;
			if (App.Session.DeviceSettings == null || port == null || App.Session.DeviceSettings.PaymentTerminalType == null)
			{
				return CommonOperationResult.Error<TerminalSettings>(SharedStrings.IncorrectPaymentTerminalSettingsInHardwareAgenda);
			}

			var paymentSettings = new TerminalSettings()
			{
				PaymentTerminalType = App.Session.DeviceSettings.PaymentTerminalType.Value,
				IpAddress = App.Session.DeviceSettings.PaymentTerminalIpAddress,
				Port = port.Value,
				ErcIdentification = App.Session.DeviceSettings.PaymentTerminalId
			};

			return CommonOperationResult.OkWithValue(paymentSettings);
		}
	}
}
