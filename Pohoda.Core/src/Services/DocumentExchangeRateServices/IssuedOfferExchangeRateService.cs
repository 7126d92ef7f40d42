/*
 * Exchange rate service for issued offers, using the base date rules.
 */
using System.Linq.Expressions;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.DocumentExchangeRateServices
{
	public class IssuedOfferExchangeRateService : DocumentExchangeRateServiceBase<IssuedOffer>
	{
	}
}
