/*
 * Response holding the company logo as Base64 text, which the API client decodes.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyLogoDto
    {
        public string Logo { get; set; }
    }
}
