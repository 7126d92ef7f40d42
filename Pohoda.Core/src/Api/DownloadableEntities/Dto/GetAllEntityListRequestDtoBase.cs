using System.Collections.Generic;
using Pohoda.Core.Api.Core;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Dto
{
    /// <summary>
    /// Dto pro získání kompletního seznamu dat.
    /// </summary>
    /// <typeparam name="TEntity">Typ entity.</typeparam>
    public abstract class GetAllEntityListRequestDtoBase<TEntity> : 
        IReturn<List<TEntity>>, IGet
    {
    }
}
