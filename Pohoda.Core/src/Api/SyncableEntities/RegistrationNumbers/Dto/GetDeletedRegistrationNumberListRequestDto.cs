/*
 * GET route for the Guids of deleted registration numbers, filtered by ModifiedDate.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;

namespace Pohoda.Core.Api.SyncableEntities.RegistrationNumbers.Dto;

[Route("/registrationnumber/deleted")]
public class GetDeletedRegistrationNumberListRequestDto : GetDeletedEntityListRequestDtoBase
{
}
