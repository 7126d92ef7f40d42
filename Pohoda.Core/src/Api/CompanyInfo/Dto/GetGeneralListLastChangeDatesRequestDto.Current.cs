/*
 * A ServiceStack GET to /generallist/lastchanges that takes no parameters; IReturn types its
 * response as GeneralListLastChangeDatesDto.
 */
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/generallist/lastchanges")]
    public class GetGeneralListLastChangeDatesRequestDto : IReturn<GeneralListLastChangeDatesDto>, IGet
    {
    }
}
