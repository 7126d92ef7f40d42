/*
 * A creation timestamp with offset; it is non-nullable, so an unset value is
 * default(DateTimeOffset).
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface ICreatedDateSupport
    {
        DateTimeOffset CreatedDate { get; set; }
    }
}
