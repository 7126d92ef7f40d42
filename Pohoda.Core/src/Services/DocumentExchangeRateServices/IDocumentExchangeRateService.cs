/*
 * Loads exchange rates for foreign-currency documents. It determines a VAT payer date that may
 * depend on whether the document is a concept, derives from it the date for loading an exchange
 * rate set, loads or downloads that set, and writes the rate and rate quantity onto the document
 * or resets them to defaults. DetermineExchangeRateSetLoadDate also reports whether its date came
 * from a server response, and DetermineVatPayerDateProperty returns an expression selecting the
 * document property that holds the date.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
    public interface IDocumentExchangeRateService<TDocument> where TDocument : IDocument, new()
    {
        (DateTime DateTime, bool WasLoadedFromServerResponse) DetermineExchangeRateSetLoadDate(DateTime vatPayerDate);

        UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel);

        Task<ExchangeRateSet> LoadOrDownloadExchangeRateSet(DateTime exchangeRateSetLoadDate);

        DateTime DetermineVatPayerDate(IForeignCurrencyDocument foreignCurrencyDocument, bool isConcept);

        Task LoadDocumentExchangeRate(IForeignCurrencyDocument foreignCurrencyDocument);

        void SetExchangeRateAndExchangeRateQuantity(IForeignCurrencyDocument foreignCurrencyDocument, CurrencyExchangeRateItem currencyExchangeRateItem);

        void SetDefaultExchangeRateAndExchangeRateQuantityValues(IForeignCurrencyDocument foreignCurrencyDocument);

        Expression<Func<TDocument, object>> DetermineVatPayerDateProperty(TDocument document, bool isConcept);
    }
}
