/*
 * GET route for registration numbers modified since a date, paged by the inherited Take and Skip.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.SyncableEntities.RegistrationNumbers.Dto;

[Route("/registrationnumber")]
public class GetModifiedRegistrationNumberListRequestDto : GetModifiedEntityListRequestDtoBase<RegistrationNumber>
{
}
