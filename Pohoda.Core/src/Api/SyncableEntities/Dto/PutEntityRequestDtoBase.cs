/*
 * Base PUT request carrying one entity in Data; IReturn types the reply as the same TData.
 */
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Dto;

public abstract class PutEntityRequestDtoBase<TData> : IReturn<TData>, IPut
{
    #region Public Properties

    public TData Data { get; set; }

    #endregion

}
