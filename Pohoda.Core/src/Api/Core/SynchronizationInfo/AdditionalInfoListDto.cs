/*
 * A list of info entries of mixed data types, held through the untyped interface.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Api.Core.SynchronizationInfo
{
    public class AdditionalInfoListDto : List<IAdditionalInfoDto>
    {
    }
}
