/*
 * Fills in the exchange rate and quantity of a foreign-currency document. A home-currency document
 * gets null for both. Otherwise the service picks a tax-relevant date from the document and shifts
 * it to a date whose rate list should exist. It then takes the rate set from the local database,
 * downloads it when online, or falls back to the latest stored set. The item for the document's
 * currency is applied, or 1 and 1 if no item is found. DoWithViewModel sets the view model and
 * user-interaction flag for one using scope. The service is a singleton, so that state is shared
 * by all callers.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public abstract class DocumentExchangeRateServiceBase<TDocument> : IDocumentExchangeRateService<TDocument>
		where TDocument : IForeignCurrencyDocument, new()
	{
		protected IViewModel CurrentViewModel { get; private set; }
		protected bool DoWithUserInteraction { get; private set; }

		public UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel)
		{
			// The previous values are saved so that a nested scope restores the outer scope's view
			// model on dispose instead of clearing it.
			IViewModel originalCurrentViewModel = CurrentViewModel;
			bool originalDoWithUserInteraction = DoWithUserInteraction;

			CurrentViewModel = viewModel;
			// While this flag is on, downloads show a progress indicator, a fallback set triggers
			// a toast, and the currency item is read from the database.
			DoWithUserInteraction = true;

			return new UsingBlockExecutionHandler(() =>
			{
				CurrentViewModel = originalCurrentViewModel;
				DoWithUserInteraction = originalDoWithUserInteraction;
			});
		}

		async Task IDocumentExchangeRateService<TDocument>.LoadDocumentExchangeRate(IForeignCurrencyDocument foreignCurrencyDocument)
		{
			// CastToTDocument throws InvalidCastException when the document is not this service's
			// TDocument.
			TDocument document = CastToTDocument(foreignCurrencyDocument);

			await LoadDocumentExchangeRate(document);
		}

		private async Task LoadDocumentExchangeRate(TDocument document)
		{
			// Documents in the home currency carry no exchange rate.
			if (document.CurrencyGuid == App.Session.HomeCurrency.Guid)
			{
				document.SetExchangeRateAndExchangeRateQuantity(null, null);
			}
			else
			{
				// With isConcept false, the tax date is used only when the document has items with
				// VAT payer data and DateTax is set; otherwise Date is used.
				DateTime vatPayerDate = DetermineVatPayerDate(document, false);
				(DateTime exchangeRateSetLoadDate, bool wasLoadedFromServerResponse) = DetermineExchangeRateSetLoadDate(vatPayerDate);
				// ConfigureAwait(true) resumes on the captured context, so the later document
				// updates run there.
				ExchangeRateSet exchangeRateSet = await LoadOrDownloadExchangeRateSet(exchangeRateSetLoadDate).ConfigureAwait(continueOnCapturedContext: true);

				await FindCurrencyAndSetDocumentExchangeRateAndQuantity(document, exchangeRateSet).ConfigureAwait(continueOnCapturedContext: true);
			}
		}

		/// <summary>
		/// Vrací období kdy je povinen plátce dph zaplatit dph za fakturu.
		///		Při přijmech - přednostně datum uskutečnění zdan. plnění.
		///		Při výdajích - přednostně daň. doklady.
		/// </summary>
		/// <param name="foreignCurrencyDocument">Doklad pro který zjišťujeme povinnost plátce dph.</param>
		/// <param name="isConcept">Jedná se o evidenci z pohledu plátce dph.</param>
		DateTime IDocumentExchangeRateService<TDocument>.DetermineVatPayerDate(IForeignCurrencyDocument foreignCurrencyDocument, bool isConcept)
		{
			TDocument document = CastToTDocument(foreignCurrencyDocument);
			return DetermineVatPayerDate(document, isConcept);
		}

		private DateTime DetermineVatPayerDate(TDocument document, bool isConcept)
		{
			// The selected property is read as a boxed object and unboxed to DateTime. DateTax is
			// chosen only when it has a value, so the unboxing succeeds.
			return (DateTime)DetermineVatPayerDateProperty(document, isConcept).Compile()(document);
		}

		public virtual Expression<Func<TDocument, object>> DetermineVatPayerDateProperty(TDocument document, bool isConcept)
		{
			// Documents without a tax date always use Date, whatever isConcept is.
			if (document is not IDateTaxSupport dateTaxSupport)
			{
				return d => d.Date;
			}

			if (!isConcept)
			{
				return document.HasItemWithVatPayerData() && dateTaxSupport.DateTax.HasValue
					? d => ((IDateTaxSupport)d).DateTax
					: d => d.Date;
			}

			// In concept mode, only VAT payer companies use DateTax, and only when it is set.
			return App.Session.Company.PayerType == PayerTypeEnum.VatPayer
				? dateTaxSupport.DateTax.HasValue
					? d => ((IDateTaxSupport)d).DateTax
					: d => d.Date
				: d => d.Date;
		}

		public (DateTime DateTime, bool WasLoadedFromServerResponse) DetermineExchangeRateSetLoadDate(DateTime vatPayerDate)
		{
			DateTime loadDate;

			// Server UTC time is converted to the server time zone, so the weekday and the
			// download cut-off are judged in server local time, not device time.
			DateTimeOffset serverTime = Mvx.IoCProvider.Resolve<IDateTimeOffsetService>().UtcNow;
			TimeSpan serverUtcOffset = Mvx.IoCProvider.Resolve<ITimeZoneProvider>().ServerTimeZone.GetUtcOffset(serverTime.UtcDateTime);
			DateTimeOffset serverLocalTime = serverTime.ToOffset(serverUtcOffset);

			// Time of day after which that day's rate list is expected to be available for
			// download.
			TimeSpan exchangeRateSetServerDownloadTime = Api.DownloadableEntities.ExchangeRateSets.ExchangeRateSetApiClient.ExchangeRateSetServerDownloadTime;
			bool showWarning = false;

			// Převod měn z víkendu a neděle na páteční datum a v pondělí dříve než vydá ČNB/NBS kurzový lístek načítat páteční
			switch (vatPayerDate.DayOfWeek)
			{
				case DayOfWeek.Sunday:
					loadDate = vatPayerDate.AddDays(-2);
					break;
				case DayOfWeek.Monday:
					// A Monday date falls back to Friday only while the server's own date is a
					// Monday and the time is before the cut-off, or in any case for Slovak. The
					// warning flag is raised only for Czech.
					if (serverLocalTime.Date.DayOfWeek == DayOfWeek.Monday &&
					    (serverLocalTime.TimeOfDay < exchangeRateSetServerDownloadTime || ApplicationLocale.IsSlovak))
					{
						loadDate = vatPayerDate.AddDays(-3);
						showWarning = ApplicationLocale.IsCzech;
					}
					else
					{
						loadDate = vatPayerDate;
					}
					break;
				case DayOfWeek.Saturday:
					loadDate = vatPayerDate.AddDays(-1);
					break;
				default:
					loadDate = vatPayerDate;
					break;
			}

			// For a past date, Slovak moves back one more day: a Saturday becomes Friday, then
			// Thursday.
			if (loadDate < serverLocalTime.Date)
			{
				// Je - li určené datum menší jak nynější datum, znamená to, že není potřeba stahovat kurzový lístek.
				return (ApplicationLocale.IsSlovak ? loadDate.Date.AddDays(-1) : loadDate.Date, showWarning);
			}

			// For today or a future date before the cut-off, yesterday's set is used in both
			// locales.
			if (serverLocalTime.TimeOfDay < exchangeRateSetServerDownloadTime)
			{
				showWarning = ApplicationLocale.IsCzech;

				return (serverLocalTime.Date.AddDays(-1), showWarning);
			}

			// After the cut-off, the warning is raised only for a future date. For example, a
			// Wednesday date checked on Tuesday after the cut-off loads Tuesday for Czech and
			// warns.
			showWarning = loadDate > serverLocalTime.Date;

			return (ApplicationLocale.IsSlovak ? serverLocalTime.Date.AddDays(-1) : serverLocalTime.Date, showWarning);
		}

		public async Task<ExchangeRateSet> LoadOrDownloadExchangeRateSet(DateTime exchangeRateSetLoadDate)
		{
			// The local database is tried first; null means no stored set exists for that date.
			ExchangeRateSet exchangeRateSet = await Mvx.IoCProvider.Resolve<ExchangeRateSetService>().GetExchangeRateSetByDateAsync(exchangeRateSetLoadDate);

			if (exchangeRateSet != null)
			{
				return exchangeRateSet;
			}

			// Downloading is tried only when connected. A failed response falls through to the
			// stored fallback.
			if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
			{
				ApiResponse<ExchangeRateSet> response = await DownloadExchangeRateSet(exchangeRateSetLoadDate);

				if (response.IsSuccess)
				{
					return response.Data;
				}
			}

			// The fallback may return null, and FindCurrencyAndSetDocumentExchangeRateAndQuantity
			// then sets 1 and 1.
			return await LoadLatestExchangeRateSetFromDatabaseAndInformUser(exchangeRateSetLoadDate);
		}

		private async Task<ApiResponse<ExchangeRateSet>> DownloadExchangeRateSet(DateTime exchangeRateSetLoadDate)
		{
			if (CurrentViewModel == null && !DoWithUserInteraction) // Jsou možné situace, kdy nechceme stavět a ani nemáme kam stavět prezentaci.
			{
				return await SyncManager.Instance.DownloadLastExchangeRateSetByDate(exchangeRateSetLoadDate);
			}

			// The view model must implement IProgressIndicatorViewModel, since the explicit cast
			// would throw otherwise. A null view model skips the indicator through ?. and the
			// null-tolerant using.
			using (((IProgressIndicatorViewModel)CurrentViewModel)?.DoWithProgressIndicator(string.Format(SharedStrings.ExchangeRateSetDownloading, exchangeRateSetLoadDate.ToShortDateString())))
			{
				return await SyncManager.Instance.DownloadLastExchangeRateSetByDate(exchangeRateSetLoadDate);
			}
		}

		private async Task<ExchangeRateSet> LoadLatestExchangeRateSetFromDatabaseAndInformUser(DateTime date)
		{
			ExchangeRateSet exchangeRateSet = await Mvx.IoCProvider.Resolve<ExchangeRateSetService>().GetLatestExchangeRateSetAsync(date);

			// The toast names both the requested date and the date of the set actually used.
			if (exchangeRateSet != null && DoWithUserInteraction)
			{
				Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(string.Format(SharedStrings.ExchangeRateSetDownloadFailed, date.ToShortDateString(), exchangeRateSet.Date.ToShortDateString()));
			}

			return exchangeRateSet;
		}

		private async Task FindCurrencyAndSetDocumentExchangeRateAndQuantity(TDocument document, ExchangeRateSet exchangeRateSet)
		{
			CurrencyExchangeRateItem currencyExchangeRateItem;

			// With user interaction, the item is queried from the database by set and currency
			// guid. Otherwise the set's own item list is searched, and a null set yields a null
			// item.
			if (exchangeRateSet != null && DoWithUserInteraction)
			{
				currencyExchangeRateItem = await Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemService>().GetCurrencyExchangeRateItemByExchangeRateSetGuidAndCurrencyGuidAsync(exchangeRateSet.Guid, document.CurrencyGuid);
			}
			else
			{
				currencyExchangeRateItem = exchangeRateSet?.CurrencyExchangeRateItems.Find(x => x.CurrencyGuid == document.CurrencyGuid);
			}

			if (currencyExchangeRateItem != null)
			{
				SetExchangeRateAndExchangeRateQuantity(document, currencyExchangeRateItem);
			}
			else
			{
				// A currency missing from the set falls back to rate 1 and quantity 1.
				SetDefaultExchangeRateAndExchangeRateQuantityValues(document);
			}
		}

		void IDocumentExchangeRateService<TDocument>.SetExchangeRateAndExchangeRateQuantity(IForeignCurrencyDocument foreignCurrencyDocument, CurrencyExchangeRateItem currencyExchangeRateItem)
		{
			TDocument document = CastToTDocument(foreignCurrencyDocument);

			SetExchangeRateAndExchangeRateQuantity(document, currencyExchangeRateItem);
		}

		private void SetExchangeRateAndExchangeRateQuantity(TDocument document, CurrencyExchangeRateItem currencyExchangeRateItem)
		{
			// The caller must pass a non-null item, because its rate and quantity are read
			// directly.
			document.SetExchangeRateAndExchangeRateQuantity(currencyExchangeRateItem.ExchangeRate, currencyExchangeRateItem.Quantity);
		}

		void IDocumentExchangeRateService<TDocument>.SetDefaultExchangeRateAndExchangeRateQuantityValues(IForeignCurrencyDocument foreignCurrencyDocument)
		{
			TDocument document = CastToTDocument(foreignCurrencyDocument);

			SetDefaultExchangeRateAndExchangeRateQuantityValues(document);
		}

		private void SetDefaultExchangeRateAndExchangeRateQuantityValues(TDocument document)
		{
			document.SetExchangeRateAndExchangeRateQuantity(1m, 1);
		}

		private TDocument CastToTDocument(IForeignCurrencyDocument foreignCurrencyDocument)
		{
			// A null input fails the pattern match, and GetType on it then throws
			// NullReferenceException.
			if (foreignCurrencyDocument is TDocument document)
			{
				return document;
			}

			throw new InvalidCastException(foreignCurrencyDocument.GetType().Name + " is not castable to TDocument");
		}
	}
}
