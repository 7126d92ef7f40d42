/*
 * GET request to the company grid route, answered with a list of company grid rows.
 */
using System.Collections.Generic;
using ServiceStack;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.UserAccount.Dto
{
    [Route("/account/company/Grid")]
    public class GetCompanyListRequestDto : IReturn<List<CompanyGridRowDto>>, IGet
    {
    }
}
