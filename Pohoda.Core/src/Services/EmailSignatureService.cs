/*
 * Builds an email signature from the company's signature text by replacing each placeholder token
 * with a value from the company record or from the signed-in user in the session. Three identifier
 * placeholders are stripped out. The result is plain text with no tokens for those fields left in
 * it.
 */
using System.Text;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Velsara.Common.Constants;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class EmailSignatureService
    {
        public string GetEmailSignature(Company company)
        {
            // Name, job title and email come from the session user and not from the company, so
            // each user of a company gets a personal signature from the shared template.
            var senderUserName = App.Session.UserInfo.FullName;
            var companyName = company.CompanyName;
            var senderUserJobTitle = App.Session.UserInfo.JobTitle;
            var companyStreet = company.Street;
            var companyCity = company.City;
            var companyZip = company.ZIP;
            var companyPhone = company.Phone;
            var companyCellPhone = company.MobilePhone;
            var companyEmail = company.Email;
            // The user email placeholder is filled from the session's UserName value.
            var senderUserEmail = App.Session.UserInfo.UserName;
            var companyWeb = company.Web;

            // StringBuilder treats a null text as empty, and Replace changes every occurrence of a
            // token. A null field value removes its token instead of failing.
            var signatureTemplate = new StringBuilder(company.EmailSignatureText);
            signatureTemplate
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.UserName), senderUserName)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyInfo), companyName)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.UserJobTitle), senderUserJobTitle)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanStreet), companyStreet)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyCity), companyCity)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyZip), companyZip)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyPhone), companyPhone)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyCellPhone), companyCellPhone)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyEmail), companyEmail)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.UserEmail), senderUserEmail)
                .Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyWeb), companyWeb);

            // The user guid, registration key and company guid placeholders are always replaced
            // with nothing, so those values never appear in the sent signature.
            signatureTemplate.Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.UserGuid), string.Empty);
            signatureTemplate.Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.RegistrationKey), string.Empty);
            signatureTemplate.Replace(EmailSignature.GetPlaceholderString(EmailSignature.Placeholder.CompanyGuid), string.Empty);

            return signatureTemplate.ToString();
        }
    }
}
