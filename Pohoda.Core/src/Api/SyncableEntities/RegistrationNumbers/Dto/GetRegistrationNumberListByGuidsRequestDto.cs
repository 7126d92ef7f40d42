/*
 * POST route that fetches registration numbers for a Guid list sent in the request body.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.RegistrationNumbers.Dto;

[Route("/RegistrationNumber/List")]
public class GetRegistrationNumberListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<RegistrationNumber>
{
}
