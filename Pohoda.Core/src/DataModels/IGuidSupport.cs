/*
 * The base identity contract: a settable, non-nullable Guid that other interfaces here build on.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IGuidSupport
    {
        Guid Guid { get; set; }
    }
}
