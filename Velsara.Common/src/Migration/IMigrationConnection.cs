/*
 * Contract for a connection that runs a caller's action inside a transaction, asynchronously and
 * cancellably.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Common.Migration
{
    public interface IMigrationConnection
    {
        Task RunInTransactionAsync(Action<IMigrationConnection> action, CancellationToken cancellationToken = default);
    }
}
