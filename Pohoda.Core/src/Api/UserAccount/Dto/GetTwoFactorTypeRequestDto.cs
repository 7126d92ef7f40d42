/*
 * GET request asking which two-factor type applies; it has no fields.
 */
using ServiceStack;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/twofactortype")]
    public class GetTwoFactorTypeRequestDto : IReturn<GetTwoFactorTypeResponseDto>, IGet
    {
        
    }
}
