/*
 * Clones and defaults accountable documents, choosing the cash register or bank account a document
 * should use. Cloning runs in two steps. First, CloneDocumentInstance copies the order data, the
 * paid flag and the raw register and account guids. Later, SpecificClone swaps those guids for
 * ones that are still offered and not canceled, clears the paid flag and drops an order date that
 * falls after the document date. A cash register takes precedence, so a document that needs one
 * never has its bank account resolved again. SetPaymentTypeInfo fills an empty register or account
 * from a default, and every lookup reads the shared App.Session lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
	public abstract class AccountableDocumentFactory<TDocument, TDocumentItem> : DocumentFactory<TDocument, TDocumentItem>
		where TDocument : AccountableDocument<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
	{
		protected override async Task<TDocument> CloneDocumentInstance(TDocument document)
		{
			TDocument clone = await base.CloneDocumentInstance(document);
			
			clone.DateOrder = document.DateOrder;
			clone.NumberOrder = document.NumberOrder;
			clone.Zaplacena = document.Zaplacena;
			
			// Only the guids are copied here; whether they still point to a usable register or
			// account is checked later, in SpecificClone.
			CloneBankAccountAndCashRegister(document, clone);
			return clone;
		}

		protected virtual void CloneBankAccountAndCashRegister(TDocument document, TDocument clone)
		{
			// Only documents that implement IBankAccountSupport carry a bank account; for any
			// other document type the account guid is not copied.
			if (clone is IBankAccountSupport bankAccountSupportClone && document is IBankAccountSupport bankAccountSupportDocument)
			{
				bankAccountSupportClone.BankAccountGuid = bankAccountSupportDocument.BankAccountGuid;
			}
			//CashRegisterGuid clone resources are set in SpecificClone.
			clone.CashRegisterGuid = document.CashRegisterGuid;
		}

		protected override Task<CommonOperationResult> SpecificClone(TDocument clone, TDocument originalDocument)
		{
			DateTime today = DateTime.Today;
			CommonOperationResult result = new CommonOperationResult();
			//Set document cash registers.
			if (clone.IsCashRegisterRequired())
			{
				// The candidates come from GetDocumentRelevantCashRegisterList, built from the
				// original document, so a subclass can narrow the registers a clone may use.
				var cashRegisterResult =
					DetermineDocumentCashRegister(clone.CashRegisterGuid, GetDocumentRelevantCashRegisterList(originalDocument), originalDocument);
				// A failure from DetermineDocumentCashRegister is passed on with its message and
				// exception, and the paid-flag and order-date handling below is then skipped.
				if (cashRegisterResult.IsOk == false)
				{
					result.IsOk = cashRegisterResult.IsOk;
					result.Message = cashRegisterResult.Message;
					result.Exception = cashRegisterResult.Exception;
					return Task.FromResult(result);
				}
				// This can be null when no register is usable, and the clone is still reported as
				// OK.
				clone.CashRegisterGuid = cashRegisterResult.Value;
			}
			//Set document bank account.
			else if(clone.IsBankAccountRequired())
			{
				if (clone is IBankAccountSupport bankAccountSupport)
				{
					//Existing document bank account resolves.
					Guid? newBankAccountGuid = null;
					if (bankAccountSupport.BankAccountGuid.HasValue)
					{
						// An account counts as usable only when it is offered and its cancelation
						// date is missing or strictly after today, so an account canceled today is
						// rejected.
						BankAccount documentBankAccount = App.Session.BankAccounts.FirstOrDefault(x =>
							x.Guid == bankAccountSupport.BankAccountGuid.Value && x.IsOffered &&
							(x.CancelationDate == null || x.CancelationDate > today));
						if (documentBankAccount != null)
						{
							newBankAccountGuid = documentBankAccount.Guid;
						}
					}
					//Default company bank account resolves.
					if (newBankAccountGuid == null && App.Session.Company != null)
					{
						if (App.Session.Company.DefaultBankAccountGuid != null)
						{
							BankAccount companyBankAccount = App.Session.BankAccounts.FirstOrDefault(x =>
								x.Guid == App.Session.Company.DefaultBankAccountGuid.Value &&
								x.IsOffered &&
								(x.CancelationDate == null || x.CancelationDate > today));
							if (companyBankAccount != null)
							{
								newBankAccountGuid = companyBankAccount.Guid;
							}
						}
					}
					//Only one valid BankAccount resolves.
					if(newBankAccountGuid == null)
					{
						var validBankAccounts = App.Session.BankAccounts.Where(x => (x.CancelationDate == null || x.CancelationDate > today) && x.IsOffered);
						// With two or more usable accounts and no preferred one, no account is
						// chosen.
						if(validBankAccounts.Count() == 1)
						{
							newBankAccountGuid = validBankAccounts.First().Guid;
						}
					}
					//Actual assignment.
					if (newBankAccountGuid != null)
					{
						bankAccountSupport.BankAccountGuid = newBankAccountGuid;
					}
				}
			}

			// Zaplacena was copied in CloneDocumentInstance and is reset here for the new
			// document.
			clone.Zaplacena = false;

			// Pokud je DateOrder null nebo pozdeji nez datum dokladu, nastavi se NULL
			if (clone.DateOrder != null && clone.DateOrder.Value.Date > clone.Date.Date)
			{
				clone.DateOrder = null;
			}

			result.IsOk = true;
			return Task.FromResult(result);
		}

		protected virtual List<CashRegister> GetDocumentRelevantCashRegisterList(TDocument originalDocument)
		{
			// By default the candidates are all session registers, copied into a new List so that
			// Find can be used on them.
			return App.Session.CashRegisters.ToList();
		}

		/// <summary>
		/// Determines the cash register of a cloned document: its own, the user's default, the company's default,
		/// or else the first available one. The value is null when no cash register is available.
		/// </summary>
		/// <param name="cloneCashRegisterGuid">Guid of clone cash register</param>
		/// <param name="cashRegisters">List of cash registers.</param>
		/// <param name="originalDocument">Document being cloned.</param>
		protected virtual CommonOperationResult<Guid?> DetermineDocumentCashRegister(Guid? cloneCashRegisterGuid, List<CashRegister> cashRegisters, TDocument originalDocument)
		{
			// At every step a register must be offered and have either no cancelation date or one
			// after today, and the first match in this order wins.
			DateTime today = DateTime.Today;

			CashRegister register;
			if (cloneCashRegisterGuid != null)
			{
				//Document has assigned existing available cash register.
				register = cashRegisters.Find(x => x.Guid == cloneCashRegisterGuid.Value && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value > today));
				if (register != null) 
					return CommonOperationResult.OkWithValue((Guid?) register.Guid);
			}

			//Default user cash register is available.
			if (App.Session.UserInfo?.DefaultCashRegisterGuid != null)
			{
				register = cashRegisters.Find(x => x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid.Value && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value > today));
				if (register != null) 
					return CommonOperationResult.OkWithValue((Guid?) register.Guid);
			}

			//Default company cash register is available.
			if (App.Session.Company?.DefaultCashRegisterGuid != null)
			{
				register = cashRegisters.Find(x => x.Guid == App.Session.Company.DefaultCashRegisterGuid.Value && x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value > today));
				if (register != null) 
					return CommonOperationResult.OkWithValue((Guid?) register.Guid);
			}


			//Only one available cash register.
			var allowedCashRegisters = cashRegisters.Where(x => (x.CancelationDate == null || x.CancelationDate.Value > today) && x.IsOffered).ToArray();
			if (allowedCashRegisters.Length == 1)
			{
				return CommonOperationResult.OkWithValue((Guid?) allowedCashRegisters[0].Guid);
			}

			// Example: if none of the preferred registers is usable and three usable ones remain,
			// the first in list order is returned; if none is usable, the result is OK with a null
			// value rather than a failure.
			return CommonOperationResult.OkWithValue(allowedCashRegisters.FirstOrDefault()?.Guid);
		}

		protected override async Task SetPaymentTypeInfo(TDocument item)
		{
			// The base runs first, and the defaults below fill only a register or account that is
			// still empty (null or Guid.Empty) after it.
			await base.SetPaymentTypeInfo(item);
			if (item.IsCashRegisterRequired())
			{
				// Pokud je typ uhrady hotove, nastavi se predvolena pokladna:
				if (item.CashRegisterGuid == null || item.CashRegisterGuid == Guid.Empty)
				{
					// Without a session register list, no default register is applied.
					if (App.Session.CashRegisters == null)
					{
						return;
					}

					CashRegister paymentType = null;
					// The company default is tried only when the user has no default at all; a
					// user default that is not offered or is canceled leaves the register empty,
					// with no fallback.
					if (App.Session.UserInfo != null && App.Session.UserInfo.DefaultCashRegisterGuid!= null)
					{
						// Unlike cloning, this compares the cancelation date with the document
						// date instead of today, so a register canceled after that date is still
						// accepted.
						paymentType =
							App.Session.CashRegisters.FirstOrDefault(
								x =>
								x.Guid == App.Session.UserInfo.DefaultCashRegisterGuid &&
								x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
					}
					else
					{
						paymentType =
							App.Session.CashRegisters.FirstOrDefault(
								x =>
								x.Guid == App.Session.Company.DefaultCashRegisterGuid &&
								x.IsOffered && (x.CancelationDate == null || x.CancelationDate.Value.Date > item.Date));
					}


					if (paymentType != null)
					{
						item.CashRegisterGuid = paymentType.Guid;
					}
				}
			}
			else if(item.IsBankAccountRequired())
			{
				if (item is IBankAccountSupport bankAccountSupportDocumentService)
				{
					if (bankAccountSupportDocumentService.BankAccountGuid == null ||
						bankAccountSupportDocumentService.BankAccountGuid == Guid.Empty)
					{
						// Only the company default is considered here, and only IsOffered is
						// checked, not the cancelation date.
						BankAccount bankAccount = App.Session.BankAccounts
							.FirstOrDefault(x => x.IsOffered && x.Guid == App.Session.Company.DefaultBankAccountGuid);
						if (bankAccount != null)
						{
							bankAccountSupportDocumentService.BankAccountGuid = bankAccount.Guid;
						}
					}
				}
			}
		}
	}
}
