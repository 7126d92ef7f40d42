/*
 * Creates, numbers, saves and copies business documents with their items; the concrete document
 * kind is fixed by subclasses. Instantiate builds a new document and fills in company and user
 * defaults. InsertNewRecord first moves the document number past numbers already stored locally,
 * then saves the document and advances the numerical series. When the database rejects the insert,
 * it clears a deleted duplicate or takes a fresh number, and tries again. TryClone copies a
 * header, lets the subclass finish the copy, numbers it and recalculates it, then sends it to the
 * server or inserts it locally. Subclasses supply LoadSymVar, SpecificClone and the item factory,
 * and share the IsDocumentCheckingSuppressed and InsertsCount state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Base;
using Plugin.Connectivity;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.Calculations.Rounding;
using Pohoda.Core.Services.DocumentExchangeRateServices;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using Velsara.DependencyInjection;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataFactory
{
	/// <summary>
	/// Generic over the document type and its item type; both need parameterless constructors,
	/// because the factory creates new instances with new().
	/// </summary>
	[IocRegisterIncludingInterfacesAsMultiInstanceAttribute]
	public abstract class DocumentFactory<TDocument, TDocumentItem> : IDocumentFactory<TDocument> where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
	{
		/// <summary>
		/// Resolved once in the constructor, so the IoC container must be set up before any
		/// subclass instance is created.
		/// </summary>
		protected IDocumentService<TDocument> DocumentService { get; }

		/// <summary>
		/// Read by InsertNewRecord: when true, the insert runs inside the document service's own
		/// suppression scope.
		/// </summary>
		protected bool IsDocumentCheckingSuppressed { get; set; }

		/// <summary>
		/// Counts retries after a database exception in InsertNewRecord; the sixth counted failure
		/// rethrows. Within this class only TryClone resets it, so other callers of InsertNewRecord
		/// continue from the count left by earlier calls.
		/// </summary>
		protected int InsertsCount;

		protected DocumentFactory()
		{
			this.DocumentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
		}

		/// <summary>
		/// Saves the current flag and returns a handler that puts that value back when disposed.
		/// Nested scopes therefore unwind correctly: an outer scope saves false and an inner scope
		/// saves true, so disposing the inner one keeps the flag true and disposing the outer one
		/// clears it.
		/// </summary>
		public UsingBlockExecutionHandler ExecuteWithDocumentCheckingSuppressed()
		{
			bool originalValue = IsDocumentCheckingSuppressed;
			IsDocumentCheckingSuppressed = true;

			return new UsingBlockExecutionHandler(() => IsDocumentCheckingSuppressed = originalValue);
		}

		/// <summary>
		/// Defaults are applied in a fixed order: VAT calculation method, centre and activity,
		/// payment type, rounding, text, reverse charge, then the synchronization flag. LoadText
		/// returns the document, so its result is assigned back.
		/// </summary>
		public virtual async Task<TDocument> Instantiate()
		{
			var document = InstantiateNewDocument();

			var calculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(document);
			calculationService.SetVatCalculationMethodForDocument(document);
			this.SetDefaultCentreAndActivityIfNeeded(document);
			await SetPaymentTypeInfo(document);
			calculationService.SetRoundingInfo(document);
			document = LoadText(document);
			InitializeReverseCharge(document);
			document.IsDocumentSynchronizationToPhEnabled = GetIsDocumentSynchronizationToPhEnabled();

			return document;
		}

		/// <summary>
		/// Items starts as an empty list so that later code can add items without a null check.
		/// Date is the local calendar day.
		/// </summary>
		protected virtual TDocument InstantiateNewDocument()
		{
			var document = new TDocument();
			document.Date = DateTime.Today;
			document.ModifiedDate = DateTimeOffset.Now;
			document.Items = new List<TDocumentItem>();
			return document;
		}

		/// <summary>
		/// Reverse charge is set only when all three conditions hold: Czech locale, a document kind
		/// that supports reverse charge, and a company that is a VAT payer. Otherwise the property
		/// keeps its default.
		/// </summary>
		private void InitializeReverseCharge(TDocument document)
		{
			if (ApplicationLocale.IsCzech is false || document is not IDocumentWithReverseCharge reverseChargeDocument || App.Session.Company.PayerType != PayerTypeEnum.VatPayer)
				return;

			// The default price VAT type from the document service is turned into the true/false
			// reverse charge setting.
			reverseChargeDocument.ReverseCharge = this.DocumentService.GetDefaultPriceVatTypeForDocument().ToReverseChargeBool();
		}

		public async Task<TDocument> InsertNewRecord<TNumericalSeries>(TDocument document, CancellationToken token)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			Guid? nsCashRegisterGuid = null;
			if (document is ICashTransaction transaction)
			{
				// The cash register Guid is passed down to the series lookups, which use it only
				// for cash transaction series.
				nsCashRegisterGuid = transaction.CashRegisterGuid;
			}

			var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();

			try
			{
				// Runs before every insert, including each recursive retry, so the number is
				// checked against local documents again after each change.
				await CheckAndRepairDocumentNumberAndNumericalSerie<TNumericalSeries>(document, nsCashRegisterGuid, token);

				// When suppression is off, the Empty handler is used so the using block always has
				// a handler to dispose.
				var checkingHandler = IsDocumentCheckingSuppressed ? documentService.ExecuteWithDocumentCheckingSuppressed() : UsingBlockExecutionHandler.Empty;
				using (checkingHandler)
				{
					await documentService.InsertOrUpdateDocumentAsync(document, token);
				}

				// The series is advanced only after the insert succeeded, so the next document
				// gets the following order number.
				await IncreaseNumericalSerie<TNumericalSeries>(document.DocumentType, document.Date, nsCashRegisterGuid, token);
				return document;
			}
			catch (SQLite.SQLiteException)
			{
				// The existing comment below treats the database exception as "number already
				// used". The document stored under the same number is loaded together with its
				// items.
				var docOnPos = await documentService.GetDocumentByDocumentNumberAsync(document.DocumentNumber, token);
				if(docOnPos != null)
				{
					docOnPos = await documentService.GetDocumentWithItemsAsync(docOnPos.Guid, token);
				}

				// This holds when every bit set in SyncStatus is also part of SyncDeletedFlag,
				// which means the stored document is only marked for deletion.
				if (docOnPos != null && (docOnPos.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == docOnPos.SyncStatus)
				{
					// A document already marked DELETED is removed locally, and the insert is
					// retried with the same number.
					if(docOnPos.SyncStatus == ItemSyncStatus.DELETED)
					{
						await documentService.DeleteEntityAsync(docOnPos, token);

						return await InsertNewRecord<TNumericalSeries>(document, token);
					}
					else
					{
						// Otherwise the server is asked to delete the document first. If the
						// server does not report success, the code falls through to taking a new
						// number.
						var deleteResponse = await SyncManager.Instance.SyncDeleteItem<TDocument>(docOnPos);
						if(deleteResponse != null && deleteResponse.IsSuccess)
						{
							await documentService.DeleteEntityAsync(docOnPos, token);
							return await InsertNewRecord<TNumericalSeries>(document, token);
						}
					}
				}

				//nelze insertovat protože už tam je :)
				InsertsCount++;
				// The bare throw rethrows the original database exception with its stack trace.
				if(InsertsCount > 5) throw;
				
				// The series is advanced, a new number is read from it, and the variable symbol is
				// rebuilt from that number before the recursive retry.
				await IncreaseNumericalSerie<TNumericalSeries>(document.DocumentType, document.Date, nsCashRegisterGuid, token);
				document.DocumentNumber = await FixNumericalSerie<TNumericalSeries>(document.DocumentType, document.Date, nsCashRegisterGuid, token);
				LoadSymVar(ref document);
				return await InsertNewRecord<TNumericalSeries>(document, token);
			}
		}

		/// <summary>
		/// Increments the passed series object itself, then saves it. A cancellation is swallowed,
		/// so the caller is not told whether the save happened.
		/// </summary>
		public async Task IncreaseNumericalSerie<TNumericalSeries>(TNumericalSeries ns, CancellationToken token) where TNumericalSeries : NumericalSeriesBase, new()
		{
			try
			{
				++ns.DocumentNumberOrder;
				ns.ModifiedDate = DateTimeOffset.UtcNow;
				await Mvx.IoCProvider.Resolve<IRecordService<TNumericalSeries>>().UpdateEntityAsync(ns, token);
			}
			catch (OperationCanceledException)
			{
				/* it can be cancelled */
			}
		}

		/// <summary>
		/// Looks the series up locally first and falls back to the API. If the API fails or returns
		/// no data, the method returns without incrementing. The series found is incremented and
		/// stored under the document type.
		/// </summary>
		public async Task IncreaseNumericalSerie<TNumericalSeries>(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token) where TNumericalSeries : NumericalSeriesBase, new()
		{
			try
			{
				// This instance exists only for the interface check, which decides whether the
				// cash register Guid takes part in the lookup.
				var ns = new TNumericalSeries();
				Guid? nsCashRegisterGuid = null;
				if (ns is ICashTransactionNumericalSerie)
				{
					nsCashRegisterGuid = cashRegisterGuid;
				}
				var nsLocal = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSerieAsync(documentType, date, nsCashRegisterGuid, token);
				if (nsLocal == null)
				{
					var nsApi = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(documentType, date, nsCashRegisterGuid, token);
					if (!nsApi.IsSuccess || nsApi.Data == null)
						return;

					nsLocal = nsApi.Data;
				}

				++nsLocal.DocumentNumberOrder;
				nsLocal.ModifiedDate = DateTimeOffset.UtcNow;
				await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().InsertOrUpdateNumericalSeriesAsync(documentType, nsLocal, token);
			}
			catch (OperationCanceledException)
			{
				/* it can be cancelled */
			}
		}

		/// <summary>
		/// Finds the series for the document's type and date. If none is found locally or through
		/// the API, nothing is checked or changed.
		/// </summary>
		public async Task CheckAndRepairDocumentNumberAndNumericalSerie<TNumericalSeries>(TDocument document, Guid? cashRegisterGuid, CancellationToken token)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			try
			{
				var nsLocal = await GetNumericalSerie<TNumericalSeries>(document.DocumentType, document.Date, cashRegisterGuid, token);
				if (nsLocal != null)
				{
					var oldDocumentNumber = document.DocumentNumber;
					// Each number already stored locally advances the series by one and gives the
					// document the next generated number. For example, with a format of "0000",
					// order 41 becomes 42 and the suffix becomes "0042". The loop ends at the
					// first unused number.
					while(await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().ExistsDocumentWithNumberAsync(document.DocumentNumber, token))
					{
						nsLocal.DocumentNumberOrder++;
						nsLocal.SuffixNumber = nsLocal.DocumentNumberOrder.ToString(nsLocal.DocumentNumberOrderFormat);
						nsLocal.DocumentNumber = nsLocal.GetNextDocumentNumber();
						document.DocumentNumber = nsLocal.DocumentNumber;
					}

					// The variable symbol is rebuilt only when it equalled the old number, which
					// leaves a symbol the user entered by hand untouched.
					if (document is IDocumentSymbols documentSymbols && oldDocumentNumber == documentSymbols.SymVar)
					{
						LoadSymVar(ref document);
					}

					nsLocal.ModifiedDate = DateTimeOffset.UtcNow;

					// The series is saved even when the loop did not run; in that case only its
					// modification time changes.
					await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().InsertOrUpdateNumericalSeriesAsync(document.DocumentType, nsLocal, token);
				}
			}
			catch (OperationCanceledException)
			{
				/* it can be cancelled */
			}
		}

		/// <summary>
		/// Local series first, then the API. Returns null when neither source supplies one.
		/// </summary>
		private async Task<TNumericalSeries> GetNumericalSerie<TNumericalSeries>(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token)
			where TNumericalSeries : NumericalSeriesBase, new()
		{
			var ns = new TNumericalSeries();
			Guid? nsCashRegisterGuid = null;
			if (ns is ICashTransactionNumericalSerie)
			{
				nsCashRegisterGuid = cashRegisterGuid;
			}
			var nsLocal = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSerieAsync(documentType, date, nsCashRegisterGuid, token);
			if (nsLocal == null)
			{
				var nsApi = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(documentType, date, nsCashRegisterGuid, token);
				if (nsApi.IsSuccess)
				{
					nsLocal = nsApi.Data;
				}
			}

			return nsLocal;
		}

		/// <summary>
		/// Returns the next number from the local or API series without saving the series. Returns
		/// an empty string when the API call fails or the operation is cancelled.
		/// </summary>
		protected async Task<string> FixNumericalSerie<TNumericalSeries>(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token) where TNumericalSeries : NumericalSeriesBase, new()
		{
			try
			{
				var ns = new TNumericalSeries();
				Guid? nsCashRegisterGuid = null;
				if (ns is ICashTransactionNumericalSerie)
				{
					nsCashRegisterGuid = cashRegisterGuid;
				}
				var nsLocal = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSerieAsync(documentType, date, nsCashRegisterGuid, token);
				if (nsLocal == null)
				{
					var nsApi = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(documentType, date, nsCashRegisterGuid, token);
					if (nsApi.IsSuccess)
					{
						nsLocal = nsApi.Data;
						return nsLocal.GetNextDocumentNumber();
					}
					else
					{
						return string.Empty;
					}
				}

				return nsLocal.GetNextDocumentNumber();
			}
			catch (OperationCanceledException)
			{
				/* it can be cancelled */
			}

			return string.Empty;
		}

		/// <summary>
		/// Removes the business partner link and every address and contact field, including the
		/// delivery address, so the copy carries no partner data.
		/// </summary>
		private void ClearBP(TDocument clone)
		{
			clone.BusinessPartnerGuid = null;
			clone.CompanyName = null;
			clone.Name = null;
			clone.BusinessPartnerGuid = null;
			clone.City = null;
			clone.CompanyName = null;
			clone.Country = null;
			clone.DIC = null;
			clone.ICDPH = null;
			clone.Division = null;
			clone.Email = null;
			clone.Fax = null;
			clone.IC = null;
			clone.Name = null;
			clone.MobilePhone = null;
			clone.Phone = null;
			clone.Street = null;
			clone.ZIP = null;
			ClearDeliveryAddress(clone);
		}

		/// <summary>
		/// Clears the delivery address link and all delivery fields together, so no partial address
		/// remains.
		/// </summary>
		private void ClearDeliveryAddress(TDocument clone)
		{
			clone.DeliveryAddressGuid = null;
			clone.DeliveryCity = null;
			clone.DeliveryCompanyName = null;
			clone.DeliveryCountry = null;
			clone.DeliveryDivision = null;
			clone.DeliveryEmail = null;
			clone.DeliveryName = null;
			clone.DeliveryPhone = null;
			clone.DeliveryStreet = null;
			clone.DeliveryZIP = null;
		}

		/// <summary>
		/// The result reports failure through flags and messages instead of exceptions. Only
		/// ErrorWithoutDisplayingMessage marks a failure the user has already answered through a
		/// dialog.
		/// </summary>
		public virtual async Task<CloneResult<TDocument>> TryClone<TNumericalSeries>(TDocument originalDocument, CancellationToken token) where TNumericalSeries : NumericalSeriesBase, new()
		{
			// The base CloneDocumentInstance copies no items.
			var newDocument = await this.CloneDocumentInstance(originalDocument);
			// An empty Guid and the minimum server date make the copy count as a new record that
			// has never been synchronized.
			newDocument.Guid = Guid.Empty;
			newDocument.ServerModifiedDate = DateTimeOffset.MinValue;
			newDocument.ModifiedDate = DateTimeOffset.UtcNow;

			if (newDocument.BusinessPartnerGuid != null)
			{
				var businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(newDocument.BusinessPartnerGuid.Value, token);
				// A partner that is missing or only marked as deleted (same bit test as in
				// InsertNewRecord) is removed from the copy, together with its address.
				if (businessPartner == null || (businessPartner.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == businessPartner.SyncStatus)
				{
					this.ClearBP(newDocument);
				}

				// After ClearBP the delivery Guid is null, so this check then skips.
				if (newDocument.DeliveryAddressGuid != null)
				{
					var deliveryAddress = await Mvx.IoCProvider.Resolve<DeliveryAddressService>().GetEntityAsync(newDocument.DeliveryAddressGuid.Value, token);
					if (deliveryAddress == null || (deliveryAddress.SyncStatus & ItemSyncStatusFlags.SyncDeletedFlag) == deliveryAddress.SyncStatus)
					{
						this.ClearDeliveryAddress(newDocument);
					}
				}
			}
			else if (Util.AppFeatureDetection.IsAddDocumentAddressWithoutLinkSupported is false || string.IsNullOrEmpty(newDocument.CompanyNameOrName))
			{
				this.ClearBP(newDocument);
			}

			// Captured once, so the document date and the series lookups use the same day.
			var today = DateTime.Today;
			await CloneSellingPrice(originalDocument, newDocument, token);
			CloneDocumentPaymentType(originalDocument, newDocument);

			var result = new CloneResult<TDocument>();
			// The subclass finishes the copy before numbering; a failure there ends the clone with
			// its message.
			CommonOperationResult operationResult = await this.SpecificClone(newDocument, originalDocument);

			if (!operationResult.IsOk)
			{
				result.Success = false;
				result.Message = operationResult.Message;
				result.AddError(new ValidationResult(operationResult.Message));
				return result;
			}

			// Midnight of today with Kind Utc; this replaces the local date set by
			// CloneDocumentInstance.
			newDocument.Date = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0, 0, DateTimeKind.Utc);
			newDocument.SyncStatus = ItemSyncStatus.NEW;

			Guid? nsCashRegisterGuid = null;
			if (newDocument is ICashTransaction transaction)
			{
				nsCashRegisterGuid = transaction.CashRegisterGuid;
			}

			// A result that is not OK ends the clone with the service's message.
			var resultNumericalSeries = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSeriesAndCheckNumberAsync(newDocument.DocumentType, today, nsCashRegisterGuid, token);
			if (!resultNumericalSeries.IsOk)
			{
				result.Success = false;
				result.Message = resultNumericalSeries.Message;
				result.AddError(new ValidationResult(resultNumericalSeries.Message));
				return result;
			}

			//if the document is found locally, we don't have to check the internet connection
			if (resultNumericalSeries.Value == null || resultNumericalSeries.Value.IsOnline)
			{
				// Reached when no series exists locally or the series is online. Such a series
				// must be fetched fresh from the API, so a connection is required.
				if (!CrossConnectivity.Current.IsConnected)
				{
					result.Success = false;
					result.ErrorOffline = true;
					result.ErrorInNumericalSeries = true;
					result.AddError(new ValidationResult(SharedStrings.CopyDocumentNoNumericalSerieNoInternet));
					return result;
				}

				var ns = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(newDocument.DocumentType, today, nsCashRegisterGuid, token);
				if (!ns.IsSuccess)
				{
					result.Success = false;
					// Duplicate-number and missing-definition errors show the server's own
					// message; every other error gets a generic one.
					result.AddError(new ValidationResult(ns.ApiErrorCode.In(ErrorCode.NumericalSeriesNumberDuplicity, ErrorCode.NumericalSerieDefinitionNotExist) ? ns.ErrorMessage : SharedStrings.CopyDocumentCannotLoadNumericalSeries));
					result.ErrorInNumericalSeries = true;
					return result;
				}

				resultNumericalSeries.Value = ns.Data;
				// The fetched series is stored locally, so later lookups find it without the API.
				await Mvx.IoCProvider.Resolve<IRecordService<TNumericalSeries>>().InsertOrUpdateEntityAsync(resultNumericalSeries.Value, token);
			}

			newDocument.DocumentNumber = resultNumericalSeries.Value.GetNextDocumentNumber();
			LoadSymVar(ref newDocument);

			bool isItemTemplateTransferredQuantityReduced = false;
			var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
			// When stock is short, the user chooses: No cancels the clone silently, and Yes lets
			// the quantities be reduced to what is available.
			var itemTemplateQuantityCheckResult = await documentService.CheckIfItemTemplatesHaveSufficientQuantity(newDocument.Items, token);
			if (!itemTemplateQuantityCheckResult.IsSufficientQuantity)
			{
				if (!await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowYesNoDialogAsync(SharedStrings.ListItemActionCopy, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable))
				{
					result.Success = false;
					result.ErrorWithoutDisplayingMessage = true;
					return result;
				}

				isItemTemplateTransferredQuantityReduced = true;
			}

			// Order matters: VAT method, item defaults, stock adjustment, rounding, and only then
			// the full recalculation and the recapitulation.
			var documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(newDocument);
			var documentItemCalculationService = DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(newDocument);
			var itemTemplateCalculationService = Mvx.IoCProvider.Resolve<CopyContextItemTemplateCalculationService>();

			documentCalculationService.SetVatCalculationMethodForDocument(newDocument);
			documentItemCalculationService.SetDefaultSettingsForDocumentItem(newDocument);
			itemTemplateCalculationService.AdjustDocumentItemsByAvailableStockQuantity<TDocument, TDocumentItem>(newDocument, isItemTemplateTransferredQuantityReduced, itemTemplateQuantityCheckResult);

			CloneRounding(newDocument, originalDocument);

			await documentCalculationService.ChangeVatRateIfNeededAndRecalculateDocumentItemsAndRecapitulation(newDocument);
			documentCalculationService.RecalculateDocumentRecapitulation(newDocument);

			var results = new List<ValidationResult>();
			// Checks every property (validateAllProperties is true). If validation fails, nothing
			// is saved, Success keeps its default, and the validation errors are added below.
			if (Validator.TryValidateObject(newDocument, new ValidationContext(newDocument), results, true))
			{
				// An online series sends the copy to the server. The server's version, marked OK,
				// is saved locally and replaces the copy.
				if (resultNumericalSeries.Value.IsOnline)
				{
					var serverRes = await SyncManager.Instance.SyncSendItem<TDocument>(newDocument);

					if (serverRes == null)
					{
						result.Errors.Add(new ValidationResult(SharedStrings.CloneOnlineError));
						result.ErrorInNumericalSeries = true;
						result.Success = false;
						return result;
					}

					if (serverRes.IsSuccess)
					{
						serverRes.Data.SyncStatus = ItemSyncStatus.OK;
						result.HandledOnline = true;
						await documentService.InsertOrUpdateDocumentAsync(serverRes.Data, token);
						newDocument = serverRes.Data;
					}
					else
					{
						result.Success = false;
						result.Errors.Add(new ValidationResult(serverRes.ErrorMessage));
						result.ErrorInNumericalSeries = true;
						return result;
					}
				}
				else
				{
					// A local series uses the retrying insert, which starts from a retry count of
					// zero.
					this.InsertsCount = 0;
					newDocument = await this.InsertNewRecord<TNumericalSeries>(newDocument, token);
				}

				if (newDocument == null)
				{
					result.Success = false;
				}
				else
				{
					result.Success = true;
				}
			}

			result.Entity = newDocument;
			result.Errors.AddRange(results);

			// Runs whenever the device is connected, including after a failed validation.
			if (CrossConnectivity.Current.IsConnected)
			{
				await Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>().SynchronizeRelatedEntitiesFromApiAsync(result.Entity, null);
			}

			return result;
		}

		/// <summary>
		/// The original payment type is kept when it still exists and may be used for the new
		/// document; otherwise the default is used. When there is no default, the Guid and the
		/// legacy code become null.
		/// </summary>
		private void CloneDocumentPaymentType(TDocument originalDocument, TDocument newDocument)
		{
			if (newDocument is not IPaymentTypeSupport newPaymentDocument || originalDocument is not IPaymentTypeSupport originalPaymentDocument)
				return;

			var paymentType = originalPaymentDocument.GetPaymentType();

			if (paymentType is null || !CanUsePaymentType(newDocument, paymentType))
			{
				var defaultPaymentType = this.GetDefaultPaymentType(newDocument);
				newPaymentDocument.PaymentTypeGuid = defaultPaymentType?.Guid;

				if (newDocument is ILegacyPaymentTypeSupport newPaymentDocumentLegacy)
				{
					newPaymentDocumentLegacy.PaymentType = defaultPaymentType?.GeneralPaymentTypeCode;
				}
			}
			else
			{
				newPaymentDocument.PaymentTypeGuid = paymentType.Guid;

				if (newDocument is ILegacyPaymentTypeSupport newPaymentDocumentLegacy)
				{
					newPaymentDocumentLegacy.PaymentType = paymentType.GeneralPaymentTypeCode;
				}
			}
		}

		/// <summary>
		/// For each rounding, the provider either allows copying the original value or determines a
		/// value for the new document. CalculateVAT is turned off before the later recalculation.
		/// </summary>
		private void CloneRounding(TDocument newDocument, TDocument originalDocument)
		{
			newDocument.RoundingDocument = (int)GetDocumentRounding(newDocument, originalDocument);
			newDocument.RoundingVAT = (int)GetVatRounding(newDocument, originalDocument);
			newDocument.CalculateVAT = false;
		}

		private SupportedDocumentRoundingTypeEnum GetDocumentRounding(TDocument newDocument, TDocument originalDocument)
		{
			var documentRoundingInfoByDocumentProvider = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>();

			// Casts the stored int back to the enum; it relies on the provider allowing the copy
			// only when the original value is present.
			if (documentRoundingInfoByDocumentProvider.CanCopyDocumentRounding(newDocument, originalDocument))
				return (SupportedDocumentRoundingTypeEnum)originalDocument.RoundingDocument.Value;

			var newDocRoundingInfo = documentRoundingInfoByDocumentProvider.DetermineRoundingInfo(newDocument);
			return newDocRoundingInfo.DocumentRoundingType;
		}

		private SupportedVatRoundingTypeEnum GetVatRounding(TDocument newDocument, TDocument originalDocument)
		{
			var documentRoundingInfoByDocumentProvider = Mvx.IoCProvider.Resolve<IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>>();

			if (documentRoundingInfoByDocumentProvider.CanCopyVatRounding(newDocument, originalDocument))
				return (SupportedVatRoundingTypeEnum)originalDocument.RoundingVAT.Value;

			var newDocRoundingInfo = documentRoundingInfoByDocumentProvider.DetermineRoundingInfo(newDocument);
			return newDocRoundingInfo.VatRoundingType;
		}

		/// <summary>
		/// Copies the selling price type only when it is still valid on the original document's
		/// date; otherwise the copy gets an empty string.
		/// </summary>
		private async Task CloneSellingPrice(TDocument originalDocument, TDocument newDocument, CancellationToken cancellationToken)
		{
			if (originalDocument is not ISellingPriceSupport sellingPriceOriginalDocument || newDocument is not ISellingPriceSupport sellingPriceNewDocument)
				return;

			if (string.IsNullOrEmpty(sellingPriceOriginalDocument.SellingPriceType)) return; //uživatel nenastavil prodejní cenu, neřeším nic

			var valid = await Mvx.IoCProvider.Resolve<SellingPriceService>().IsSellingPriceValidAsync(sellingPriceOriginalDocument.SellingPriceType, originalDocument.Date, cancellationToken);

			//pokud je stále platná, tak ji zkopíruju, jinak dám prázdný řetězec
			sellingPriceNewDocument.SellingPriceType = valid ? sellingPriceOriginalDocument.SellingPriceType : string.Empty;
		}

		/// <summary>
		/// Copies header, partner, address, price and rounding fields. Activity, centre and
		/// contract are copied only when the company uses them, and otherwise reset to empty.
		/// Number, Guid and dates start fresh, status is NEW, and no items are copied.
		/// </summary>
		protected virtual Task<TDocument> CloneDocumentInstance(TDocument document)
		{
			var now = DateTimeOffset.UtcNow;

			var clone = new TDocument();
			clone.Guid = Guid.Empty;
			clone.ActivityGuid = App.Session.Company.IsActivityUsed ? document.ActivityGuid : Guid.Empty;
			clone.CentreGuid = App.Session.Company.IsCentreUsed ? document.CentreGuid : Guid.Empty;
			clone.ServerModifiedDate = DateTimeOffset.MinValue;
			clone.CreatedDate = now;
			clone.ModifiedDate = now;
			clone.DocumentNumber = string.Empty;
			clone.Date = DateTime.Today;
			clone.Contract = App.Session.Company.IsContractUsed ? document.Contract : string.Empty;
			clone.Text = document.Text;
			clone.BusinessPartnerGuid = document.BusinessPartnerGuid;
			clone.DeliveryAddressGuid = document.DeliveryAddressGuid;
			clone.CompanyName = document.CompanyName;
			clone.Division = document.Division;
			clone.Name = document.Name;
			clone.Street = document.Street;
			clone.ZIP = document.ZIP;
			clone.City = document.City;
			clone.Country = document.Country;
			clone.IC = document.IC;
			clone.DIC = document.DIC;
			clone.ICDPH = document.ICDPH;
			clone.Email = document.Email;
			clone.Phone = document.Phone;
			clone.MobilePhone = document.MobilePhone;
			clone.Price = document.Price;
			clone.PriceLow = document.PriceLow;
			clone.PriceLowVAT = document.PriceLowVAT;
			clone.PriceHigh = document.PriceHigh;
			clone.PriceHighVAT = document.PriceHighVAT;
			clone.PriceThird = document.PriceThird;
			clone.PriceThirdVAT = document.PriceThirdVAT;
			clone.TotalPriceWithVAT = document.TotalPriceWithVAT;
			clone.RoundingAmount = document.RoundingAmount;
			clone.RoundingDocument = document.RoundingDocument;
			clone.RoundingVAT = document.RoundingVAT;
			clone.CalculateVAT = document.CalculateVAT;
			clone.DeliveryCity = document.DeliveryCity;
			clone.DeliveryCompanyName = document.DeliveryCompanyName;
			clone.DeliveryCountry = document.DeliveryCountry;
			clone.DeliveryDivision = document.DeliveryDivision;
			clone.DeliveryEmail = document.DeliveryEmail;
			clone.DeliveryName = document.DeliveryName;
			clone.DeliveryPhone = document.DeliveryPhone;
			clone.DeliveryStreet = document.DeliveryStreet;
			clone.DeliveryZIP = document.DeliveryZIP;
			clone.Note = document.Note;
			clone.InternalNote = document.InternalNote;
			clone.SyncStatus = ItemSyncStatus.NEW;
			clone.IsDocumentSynchronizationToPhEnabled = GetIsDocumentSynchronizationToPhEnabled();

			return Task.FromResult(clone);
		}

		protected virtual async Task CloneDocumentItemsInstance(TDocument document, TDocument clonedDocument)
		{
			// Items the user may not access are dropped before cloning, and the user is alerted.
			var filteredDocumentItems = await this.FilterDocumentItemsByUserStorageRightsAndShowAlert(document.Items);

			var documentItemCloneResults = new List<DocumentItemCloneResult<TDocumentItem>>();
			var itemFactory = this.GetItemFactory();

			foreach (var documentItem in filteredDocumentItems)
			{
				var cloneResult = await itemFactory.CloneDocumentItemInstance(documentItem);
				documentItemCloneResults.Add(cloneResult);

				var cloneItem = cloneResult.DocumentItem;
				// Items the item factory could not clone return a null item and are skipped, but
				// their results are still collected for the message step.
				if(cloneItem != null)
				{
					clonedDocument.Items.Add(cloneItem);
				}
			}

			// Must run after all items are added, because it renumbers them and remaps parent
			// links between them.
			this.SetParentItemGuid(document.Items, clonedDocument.Items);

			await itemFactory.ProcessDocumentItemResultsAndShowMessageIfNeeded(documentItemCloneResults);
		}

		/// <summary>
		/// Shows the alert only when the count changed, that is when at least one item was filtered
		/// out.
		/// </summary>
		protected async Task<List<TDocumentItem>> FilterDocumentItemsByUserStorageRightsAndShowAlert(List<TDocumentItem> documentItems)
		{
			var filteredDocumentItems = await Mvx.IoCProvider
				.Resolve<IDocumentItemService<TDocumentItem>>()
				.FilterDocumentItemsByUserStorageRightsAsync(documentItems);

			if (filteredDocumentItems.Count != documentItems.Count)
			{
				await Mvx
					.IoCProvider
					.Resolve<IUserInteractionService>()
					.ShowAlertDialogAsync(SharedStrings.ListItemActionCopy, SharedStrings.ItemsThatYouDoNotHaveAccessToOrNoLongerExistHaveNotBeenAddedToTheDocument);
			}

			return filteredDocumentItems;
		}

		/// <summary>
		/// Runs only when both documents support a foreign currency. The currency and the foreign
		/// totals are copied, and the exchange rate is then loaded for the new document.
		/// </summary>
		protected virtual async Task CloneForeignCurrencyProperties(TDocument newDocument, TDocument originalDocument, Guid? currencyGuid = null)
		{
			if (newDocument is not IForeignCurrencyDocument newForeignCurrencyDocument || originalDocument is not IForeignCurrencyDocument originalForeignCurrencyDocument)
				return;

			CloneDocumentCurrency(newDocument, originalDocument);
			newForeignCurrencyDocument.TotalPriceInForeignCurrency = originalForeignCurrencyDocument.TotalPriceInForeignCurrency;
			newForeignCurrencyDocument.TotalPriceWithoutRoundingInForeignCurrency = originalForeignCurrencyDocument.TotalPriceWithoutRoundingInForeignCurrency;
			newForeignCurrencyDocument.RoundingAmountInForeignCurrency = originalForeignCurrencyDocument.RoundingAmountInForeignCurrency;

			await Mvx.IoCProvider.Resolve<IDocumentExchangeRateService<TDocument>>().LoadDocumentExchangeRate(newForeignCurrencyDocument);
		}

		protected void RemoveRelationToReceivedOrderIfNeeded<TLinkedDocumentItem>(ICollection<TLinkedDocumentItem> cloneItems)
			where TLinkedDocumentItem : class, ILinkedToReceivedOrderDocumentItem
		{
			// Only items that carry a received order item Guid need attention; with none of them,
			// the service is never called.
			var itemsLinkedToReceivedOrder = cloneItems.Where(x => x.ReceivedOrderItemGuid.IsNullOrEmpty() is false).ToList();

			if (itemsLinkedToReceivedOrder.Count == 0) return;

			var receivedOrderItemGuids = itemsLinkedToReceivedOrder.Select(x => x.ReceivedOrderItemGuid.Value);
			var receivedOrders = Mvx.IoCProvider.Resolve<ReceivedOrderService>().GetDocumentsWithItemsByDocumentItemGuids(receivedOrderItemGuids);

			var documentItemsFromReceivedOrders = receivedOrders.SelectMany(x => x.Items).ToList();

			foreach (var documentItem in itemsLinkedToReceivedOrder)
			{
				// Either value stays null when the linked item or its order cannot be found.
				var receivedOrderItem = documentItemsFromReceivedOrders.FirstOrDefault(x => x.Guid == documentItem.ReceivedOrderItemGuid);
				var receivedOrder = receivedOrderItem == null ? null : receivedOrders.FirstOrDefault(x => x.Guid == receivedOrderItem.MasterGuid);

				//we clone item header text. we remove when header of items of received order
				if (!documentItem.Text.IsNullOrWhiteSpace() && documentItem.Text.Contains(SharedStrings.ReceivedOrderItemsHeader))
				{
					// Removal happens on cloneItems while the loop runs over the separate filtered
					// list, so the iteration is not disturbed.
					cloneItems.Remove(documentItem);
					continue;
				}
				// True when the order is missing or not permanent; only links to permanent orders
				// survive the copy.
				if ((receivedOrder?.OrderStatus == OrderStatusEnum.PermanentOrder) is false)
				{
					documentItem.ReceivedOrderItemGuid = null;
				}
			}
		}

		protected virtual void CloneDocumentCurrency(TDocument newDocument, TDocument originalDocument)
		{
			if (newDocument is not IForeignCurrencyDocument newForeignCurrencyDocument || originalDocument is not IForeignCurrencyDocument originalForeignCurrencyDocument)
				return;

			newForeignCurrencyDocument.CurrencyGuid = originalForeignCurrencyDocument.CurrencyGuid;
		}

		/// <summary>
		/// Gives every cloned item a new Guid and remaps parent links through the old-to-new
		/// mapping. For example, A(g1) and B(g2, parent g1, suite) become A(n1) and B(n2, parent
		/// n1). Cloned Guids must be distinct, because Dictionary.Add throws on a duplicate key.
		/// </summary>
		protected void SetParentItemGuid(List<TDocumentItem> documentItems, List<TDocumentItem> cloneItems)
		{
			var mappingDictionary = new Dictionary<Guid, Guid>();

			foreach (var cloneItem in cloneItems)
			{
				var newGuid = Guid.NewGuid();
				mappingDictionary.Add(cloneItem.Guid, newGuid);

				cloneItem.Guid = newGuid;
			}

			foreach (var cloneItem in cloneItems)
			{
				// Only complete and suite relations are remapped. A parent that is not among the
				// clones, for example one that was filtered out, becomes null.
				if ((cloneItem.ParentItemGuid.HasValue) && (cloneItem.RelationType.In((int)DocumentItemRelationType.CompletRelation, (int)DocumentItemRelationType.SuiteRelation)))
					cloneItem.ParentItemGuid = mappingDictionary.GetValueOrNull(cloneItem.ParentItemGuid.Value);
			}
		}

		/// <summary>
		/// Without a company session, the text is left as it was.
		/// </summary>
		protected virtual TDocument LoadText(TDocument item)
		{
			if (App.Session.Company == null)
				return item;
			item.Text = App.Session.Company.InvText;
			return item;
		}

		/// <summary>
		/// For documents that support payment types, the default type's Guid is set, and for legacy
		/// documents also its code. Without a default, legacy documents fall back to the company's
		/// payment code. Other documents get only the company's payment code.
		/// </summary>
		protected virtual async Task SetPaymentTypeInfo(TDocument item)
		{
			if (item == null)
				return;

			if (App.Session.Company == null)
				return;

			if (item is IPaymentTypeSupport paymentTypeSupport)
			{
				var paymentType = this.GetDefaultPaymentType(item);
				if (paymentType != null)
				{
					// An empty Guid is not written, so the document keeps its current value.
					if (!paymentType.Guid.IsEmpty())
						paymentTypeSupport.PaymentTypeGuid = paymentType.Guid;

					if (item is ILegacyPaymentTypeSupport legacyPaymentTypeSupport)
					{
						legacyPaymentTypeSupport.PaymentType = paymentType.GeneralPaymentTypeCode;
					}
				}
				else
				{
					if (item is ILegacyPaymentTypeSupport legacyPaymentTypeSupport)
					{
						legacyPaymentTypeSupport.PaymentType = App.Session.Company.InvPaymentType;
					}
				}
			}
			else
			{
				item.PaymentType = App.Session.Company.InvPaymentType;
			}
		}

		/// <summary>
		/// Fills only values that are still null, so a centre or activity already on the document
		/// is kept.
		/// </summary>
		protected void SetDefaultCentreAndActivityIfNeeded(TDocument item)
		{
			if (App.Session.UserInfo == null || item == null)
				return;

			item.CentreGuid = item.CentreGuid ?? App.Session.UserInfo.DefaultCentreGuid;
			item.ActivityGuid = item.ActivityGuid ?? App.Session.UserInfo.DefaultActivityGuid;
		}

		public abstract DocumentItemFactory<TDocument, TDocumentItem> GetItemFactory();

		/// <summary>
		/// In legacy mode the company default is matched by code, otherwise by Guid. If no usable
		/// type matches, the first usable type is taken; if there is none, the method returns null.
		/// </summary>
		public virtual PaymentType GetDefaultPaymentType(TDocument document)
		{
			var paymentTypes = GetPaymentTypes().ToList();
			var result = App.Session.IsUsingLegacyPaymentTypes
				? paymentTypes.FirstOrDefault(pt => CanUsePaymentType(document, pt) && pt.GeneralPaymentTypeCode == App.Session.Company.InvPaymentType)
				: paymentTypes.FirstOrDefault(pt => CanUsePaymentType(document, pt) && pt.Guid == App.Session.Company.DefaultPaymentTypeGuid);

			result ??= paymentTypes.FirstOrDefault(x => CanUsePaymentType(document, x));

			return result;
		}

		/// <summary>
		/// The base version allows only types flagged for use in other agendas; subclasses can
		/// override this per document kind.
		/// </summary>
		protected virtual bool CanUsePaymentTypeInAgenda(TDocument document, PaymentType paymentType)
		{
			return paymentType.IsUsedInOtherAgendas;
		}

		protected bool CanUsePaymentType(TDocument document, PaymentType paymentType) => !paymentType.IsDeleted() && CanUsePaymentTypeInAgenda(document, paymentType);

		protected IEnumerable<PaymentType> GetPaymentTypes() => App.Session.PaymentTypes.Where(pt => !pt.IsDeleted());

		/// <summary>
		/// Keeps only digit characters, so "INV-0042" gives "0042". Null or whitespace input gives
		/// null, and input without digits gives an empty string.
		/// </summary>
		public static string ParseSymVar(string documentNumber)
		{
			if (string.IsNullOrWhiteSpace(documentNumber)) return null;

			string result = new string(documentNumber.ToCharArray().Where(c => char.IsDigit(c)).ToArray());

			return result;
		}

		protected virtual bool GetIsDocumentSynchronizationToPhEnabled() => App.Session.Company.IsDocumentSynchronizationToPhEnabled;

		protected abstract void LoadSymVar(ref TDocument document);

		protected abstract Task<CommonOperationResult> SpecificClone(TDocument clone, TDocument originalDocument);
	}
}
