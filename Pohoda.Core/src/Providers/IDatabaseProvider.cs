/*
 * Holds the SQLite connection and current database path, initialized per user and company Guid,
 * with a Clear call.
 */
using System;
using System.Threading.Tasks;
using SQLite;

namespace Pohoda.Core.Providers
{
    public interface IDatabaseProvider
    {
        SQLiteConnectionWithLock Connection { get; }

        string CurrentDbPath { get; }

        Task Initialize(Guid userIdParam, Guid companyIdParam);

        void Clear();
    }
}
