/*
 * Raw two-factor reply: a numeric Type that the client checks against an enum, plus Message.
 */
namespace Pohoda.Core.Api.UserAccount.Dto
{
    public class GetTwoFactorTypeResponseDto
    {
        public int Type { get; set; }

        public string Message { get; set; }
    }
}
