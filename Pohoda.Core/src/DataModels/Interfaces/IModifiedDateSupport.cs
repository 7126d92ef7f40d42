/*
 * Last modification time as a DateTimeOffset, so it keeps its UTC offset.
 */
using System;
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IModifiedDateSupport
    {
        DateTimeOffset ModifiedDate { get; set; }
    }
}
