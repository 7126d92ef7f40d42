/*
 * Base view model for filterable document lists that loads pages through the inherited grid
 * loading and then fills in currency symbols for foreign-currency document types. Each search
 * activates the text filter section before delegating to the base, and resorting reruns that
 * search with an empty keyword. Loading the first page clears the section info cache so list
 * sections are rebuilt. Documents that carry a sync date count as not editable, and showing the
 * view starts a background licence refresh.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.Filters;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Pohoda.Core.Licencing;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Extensions;
using System.Threading;
using Pohoda.Core.View;

namespace Pohoda.Core.ViewModels.Documents
{

	public abstract partial class DocumentListViewModelBase<TDocument, TDocumentItem, TDocumentFilterModel>
		: FilterableListViewModelBase<TDocument, TDocumentFilterModel, NavigationParentItemDetail>
		where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
		where TDocumentFilterModel : DocumentAgendaFilterModel
	{

		#region Injections.

		private LicenceService	licenceService;
		private LicenceService	LicenceService => licenceService ?? (licenceService = Mvx.IoCProvider.Resolve<LicenceService>());

		private IDocumentService<TDocument> documentService;
		protected IDocumentService<TDocument> DocumentService => documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>());

		#endregion

		#region Properties. 

		/// <summary>
		/// Maps currency Guid to display symbol. It is built on first read and then reused for the
		/// life of this instance, because only the initializer assigns it.
		/// </summary>
		private Dictionary<Guid, string> currencySymbolByGuidDictionary;
		protected Dictionary<Guid, string> CurrencySymbolByGuidDictionary
			{
				get
				{
					if (currencySymbolByGuidDictionary != null)
					{
						return currencySymbolByGuidDictionary;
					}

					InitializeCurrencySymbolByGuidDictionary();
					return currencySymbolByGuidDictionary;
				}
			}

			public virtual bool ShowFabCreateButton => true;

			#endregion

			#region Methods.

			/// <summary>
			/// For document types without foreign currency support the map stays empty, so lookups
			/// find nothing. Otherwise it copies the session currencies keyed by Guid, using each
			/// currency's symbol or code. Two currencies with the same Guid would make ToDictionary
			/// throw.
			/// </summary>
			private void InitializeCurrencySymbolByGuidDictionary()
			{
				if (!typeof(IForeignCurrencyDocument).IsAssignableFrom(typeof(TDocument)))
				{
					currencySymbolByGuidDictionary = new Dictionary<Guid, string>();
					return;
				}

				currencySymbolByGuidDictionary = App.Session.Currencies
					.ToDictionary(c => c.Guid, c => c.GetSymbolOrCode());
			}

		public override void Prepare(NavigationParentItemDetail parameters)
		{
			base.Prepare(parameters);

			// When a restore of unsaved data is requested, reopens the view model type whose name
			// is stored in the company's unsaved data backup, passing on the restore flag and the
			// same Guid.
			if (InitParameters.IsDataRestoreRequested)
			{
				var appUnsavedDataBackup = SettingsProvider.CompanySettings.GetApplicationUnsavedDataBackup();
				NavigateToAsync(Type.GetType(appUnsavedDataBackup.ViewModelTypeName), new NavigationParentItemDetail
				{
					IsDataRestoreRequested = true,
					Guid = parameters.Guid,
				});
			}
		}

		protected override async Task ResortAsync()
		{
			await SearchFilterAsync(String.Empty);
		}

		protected sealed override Task SearchFilterAsync(string searchedKeyword)
		{
			FilterModel.SearchedTextFilterSectionModel.IsActive = true;
			FilterModel.SearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();

			return base.SearchFilterAsync(searchedKeyword);
		}

		protected sealed override async Task<List<TDocument>> GetGridData(CancellationToken token)
		{
			// A SkipCount of zero means the first page, so section info cached from the previous
			// listing is dropped before new rows arrive; later pages keep it.
			if (FilterModel.PagingInfo.SkipCount == 0)
			{
				ListSectionInfoProvider.ClearCache();
			}
			var gridData = await base.GetGridData(token);
			return LoadCurrencySymbol(gridData);
		}

		protected List<TDocument> LoadCurrencySymbol(List<TDocument> results)
		{
			if (!typeof(IForeignCurrencyDocument).IsAssignableFrom(typeof(TDocument)))
			{
				return results;
			}

			// Only documents whose lookup yields a non-blank symbol are updated. A CurrencyGuid
			// missing from the map returns null and leaves the document's existing symbol
			// unchanged.
			foreach (IForeignCurrencyDocument foreignCurrencyDocument in results.OfType<IForeignCurrencyDocument>())
			{
				string currencySymbol = CurrencySymbolByGuidDictionary.GetValueOrDefault(foreignCurrencyDocument.CurrencyGuid);
				if (!currencySymbol.IsNullOrWhiteSpace())
				{
					foreignCurrencyDocument.CurrencySymbol = currencySymbol;
				}
			}

			return results;
		}

		protected override bool CheckItemOrderChange(TDocument oldItem, TDocument newItem)
		{
			// Returns true when either the date or the number changed. For example, editing only
			// the number gives isSameDay true and isSameNumber false, so the result is true.
			bool isSameDay = oldItem.Date.Equals(newItem.Date);
			bool isSameNumber = oldItem.DocumentNumber.Equals(newItem.DocumentNumber);
			return !(isSameDay && isSameNumber);
		}

		protected override bool EstimateIsEntityEditable(TDocument entity)
		{
			if (!base.EstimateIsEntityEditable(entity))
			{
				return false;
			}
			// Once a document has a sync date it is read-only, even when the base rules allow
			// editing.
			return !entity.PhSyncDate.HasValue;
		}

		protected override async Task UpdateItemInternal(TDocument item)
		{
			await base.UpdateItemInternal(item);
			if (item is IForeignCurrencyDocument foreignCurrencyDocument)
			{
				// Reads the session currency list directly rather than the cached map; a null list
				// or an unknown Guid leaves the symbol as it was.
				var currency = App.Session.Currencies?.Find(x => x.Guid == foreignCurrencyDocument.CurrencyGuid);
				if (currency != null)
				{
					item.CurrencySymbol = currency.GetSymbolOrCode();
				}
			}
		}
		
		protected override Task ViewAppearedAsync()
		{
			LicenceService.UpdateLicenseInfoFromApiIfNeededOnBackground();
			return base.ViewAppearedAsync();
		}
		#endregion
	}
}
