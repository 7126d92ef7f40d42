/*
 * Response holding the company stamp as Base64 text, which the API client decodes.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class CompanyStampDto
    {
        public string Stamp { get; set; }
    }
}
