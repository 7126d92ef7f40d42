/*
 * Describes a parameterless GET to the country route whose response deserializes as a list of
 * Country.
 */
using ServiceStack;
using System.Collections.Generic;
using Pohoda.Core.DataModels.GeneralListItems;

namespace Pohoda.Core.Api.GeneralLists.Dto
{
	[Route("/generallist/country")]
	public class GetAllCountryListRequestDto : IReturn<List<Country>>, IReturn, IGet
	{
	}
}
