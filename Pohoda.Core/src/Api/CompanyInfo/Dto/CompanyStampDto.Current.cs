/*
 * Response body of the /company/stamp/base64 request; Stamp holds the image as a Base64 string.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyStampDto
    {
        public string Stamp { get; set; }
    }
}
