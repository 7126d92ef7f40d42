/*
 * Plugs the country request into the generic general-list client by overriding the factory for the
 * all-countries list request.
 */
using Pohoda.Core.Api.GeneralLists.Dto;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;
using System.Collections.Generic;

namespace Pohoda.Core.Api.GeneralLists.Clients
{
	public class CountryApiClient : GeneralListApiClientBase<Country>
	{
		protected override IReturn<List<Country>> CreateAllEntityListRequestDto()
		{
			return new GetAllCountryListRequestDto();
		}
	}
}
