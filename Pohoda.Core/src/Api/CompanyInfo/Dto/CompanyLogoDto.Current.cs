/*
 * Response body of the /company/logo/base64 request; Logo holds the image as a Base64 string.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyLogoDto
    {
        public string Logo { get; set; }
    }
}
