/*
 * Keeps one SQLite connection per user-and-company database file. InitializeConnection opens it,
 * and Initialize then brings the schema up to date through the migration service. If the
 * connection is missing, the Connection getter reopens it on first use from the current user and
 * company in settings. When those ids aren't available yet it retries with increasing delays, and
 * if that fails it sends the app to the login page. ExecuteAsync runs work on a pool thread while
 * holding the connection's lock, and Clear takes that same lock to close it. After migrations, the
 * sync dates named by ForceSyncFor attributes on the migrations that ran are cleared.
 */
using ConcurrentCollections;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Nito.AsyncEx;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Polly;
using SQLite;
using Pohoda.Core.Util;
using Pohoda.Core.Constants;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Persistence.Migration;
using Velsara.Common.Constants;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using Velsara.Common.Migration;

namespace Pohoda.Core.Providers
{
    /// <summary>
    /// Subclasses only choose the directory the database files live in; opening, locking, migration
    /// and closing are all handled here.
    /// </summary>
    public abstract class DatabaseProviderBase : IDatabaseProvider
    {
        /// <summary>
        /// Null before the first InitializeConnection and again after Clear; Clear nulls it with a
        /// compare-exchange so a given instance is disposed by one caller only.
        /// </summary>
        private SQLiteConnectionWithLock connection;

        /// <summary>
        /// Set true as the last step of InitializeConnection and reset by Clear; the getter skips
        /// reinitialization only when this is true and connection is non-null.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Guards the check-then-initialize step in ReinitializeConnection so concurrent first
        /// users of the getter don't each open their own connection.
        /// </summary>
        private readonly object initializationLock = new object();

        public SQLiteConnectionWithLock Connection
        {
            get
            {
                // there is a chnace that after ctor of provider
                // manual call chain is used (initializatio + migration ...)
                // so this specia	l case should be handled
                // threoretically this block should be in ctor, but object will be registered as
                // singleton so this is active only at the first use

                // blocking wait on async - in the current contract this should be okay for start
                // of mobile app where we request connection for the first time
                if (!isInitialized || connection is null)
                {
                    // AsyncContext.Run blocks the calling thread until the async method completes.
                    // If reinitialization gives up because no user or company could be found,
                    // connection stays null and the getter returns null.
                    AsyncContext.Run(() => ReinitializeConnection());
                }

                return connection;
            }
        }

        /// <summary>
        /// Directory plus the file name from GetDatabasePath for the open connection; null before
        /// the first initialization and after Clear.
        /// </summary>
        public string CurrentDbPath { get; private set; }

        /// <summary>
        /// Explicit startup path: opens the connection synchronously (an empty id throws before
        /// anything is opened), then runs migration on a pool thread under the connection lock; a
        /// failed migration surfaces as the AppException from EnsureCorrectDbVersionInstalled.
        /// </summary>
        public async Task Initialize(Guid userIdParam, Guid companyIdParam)
        {
            InitializeConnection(userIdParam, companyIdParam);

            // The getter inside ExecuteAsync finds the connection just opened, so no
            // reinitialization happens here.
            await ExecuteAsync(() => this.EnsureCorrectDbVersionInstalled(),
               CancellationToken.None);
        }

        /// <summary>
        /// Called only from the Connection getter. It reads the ids, waits for them if either is
        /// missing, and then initializes under the lock unless another caller got there first.
        /// </summary>
        private async Task ReinitializeConnection()
        {
            (Guid? userGuid, Guid? companyGuid) = await GetUserIdAndCompanyId();

            // A null id means settings aren't loaded yet or reading them threw, since
            // GetUserIdAndCompanyId turns exceptions into nulls.
            if (userGuid is null || companyGuid is null)
            {
                var shouldProceed = await TryWaitUntilCurrentUserAndCompanyCanBeLoaded();
                if (!shouldProceed)
                {
                    // The wait already logged the failure and redirected to login, so the getter
                    // ends up returning null.
                    return;
                }

                // base method Connection.get could be triggered by some singleton that was waiting
                // for the request of connection and now connection has been reinitialized
                if (IsInitializedAndConnectionAvailable())
                {
                    return;
                }

                (userGuid, companyGuid) = await GetUserIdAndCompanyId();
            }

            lock (initializationLock)
            {
                // Operations started together each find the connection missing; the first
                // initializes it, and the others use it rather than close it.
                if (IsInitializedAndConnectionAvailable())
                {
                    return;
                }

                LogProvider.ErrorLog.LogError(LoggedError.Create($"Connection is being reinitialized. User: {userGuid}, Company: {companyGuid}",
                                                                  $"{GetType()}.{nameof(ReinitializeConnection)}"));
                InitializeConnection(userGuid.EmptyIfNull(), companyGuid.EmptyIfNull());
            }

            // Checked again after the lock is released because Clear on another thread can reset
            // the state in between; without a usable connection the user is sent to login.
            if (!IsInitializedAndConnectionAvailable())
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Database connection not initialized",
                                                                 $"{GetType()}.{nameof(ReinitializeConnection)}"));
                await App.RedirectToLoginPage(false);
            }
        }

        /// <summary>
        /// Returns true once an attempt passes and false after all attempts fail, having logged the
        /// error and redirected to login. The policy retries any exception five times after the
        /// first try, so six attempts in all, waiting 100, 250, 500, 1000 and 2000 ms (3850 ms
        /// total) before giving up.
        /// </summary>
        private async Task<bool> TryWaitUntilCurrentUserAndCompanyCanBeLoaded()
        {
            try
            {
                var policy = Policy
                             .Handle<Exception>()
                             .WaitAndRetryAsync(new TimeSpan[]
                             {
                                 TimeSpan.FromMilliseconds(100),
                                 TimeSpan.FromMilliseconds(250),
                                 TimeSpan.FromMilliseconds(500),
                                 TimeSpan.FromMilliseconds(1000),
                                 TimeSpan.FromMilliseconds(2000),
                             });

                // Each attempt rereads settings, so a value stored by another part of the app
                // during the wait is picked up on the next try.
                await policy.ExecuteAsync(() => CheckConnectionAndUserIdAndCompanyId());
                return true;
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex,
                                                                 $"{GetType()}.{nameof(TryWaitUntilCurrentUserAndCompanyCanBeLoaded)}"));
                await App.RedirectToLoginPage(false);

                return false;
            }
        }

        /// <summary>
        /// Passes when a connection has become available, for example because another caller
        /// reinitialized it, or when both ids can be read. Otherwise it throws so the retry policy
        /// tries again.
        /// </summary>
        private async Task CheckConnectionAndUserIdAndCompanyId()
        {
            (Guid? userGuid, Guid? companyGuid) = await GetUserIdAndCompanyId();

            if (!IsInitializedAndConnectionAvailable())
            {
                if (userGuid is null || companyGuid is null)
                {
                    throw new Exception($"Connection is not reinitialized. User: {userGuid}, Company: {companyGuid}");
                }
            }
        }

        private bool IsInitializedAndConnectionAvailable()
        {
            return isInitialized && !(connection is null);
        }

        /// <summary>
        /// The user id is awaited from global settings and the company id is read from user
        /// settings. Any exception becomes (null, null), which callers treat as not ready yet
        /// rather than as an error.
        /// </summary>
        private async Task<(Guid? userGuid, Guid? companyGuid)> GetUserIdAndCompanyId()
        {
            try
            {
                var userGuid = await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
                // The null-conditional gives a null company id when no current company info is
                // stored.
                var companyGuid = SettingsProvider.UserSettings.GetCurrentCompanyInfo()?.Guid;
                return (userGuid, companyGuid);
            }
            catch
            {
                return (null, null);
            }
        }

        public void InitializeConnection(Guid userIdParam, Guid companyIdParam)
        {
            if (userIdParam.IsEmpty() || companyIdParam.IsEmpty())
            {
                throw new Exception("Cannot initialize DB connection. User and company id cannot be empty.");
            }

            if (isInitialized)
            {
                this.Clear();
            }

            // Directory.CreateDirectory does nothing when the directory exists, so this runs on
            // every initialization without checking first.
            Directory.CreateDirectory(GetDatabaseDirectory());

            CurrentDbPath = GetDatabasePath(userIdParam, companyIdParam);

            // With storeDateTimeAsTicks, sqlite-net stores DateTime values as tick integers;
            // existing files were written that way, so changing it would change how their dates
            // are read.
            connection = new SQLiteConnectionWithLock(new SQLiteConnectionString(CurrentDbPath,
                                                                        storeDateTimeAsTicks: true));

            // -------------------------------- InitializePragma -------------------------------
            SetForeignKeysEnabled(false);
            // ---------------------------- End of InitializePragma ----------------------------

            isInitialized = true;
        }

        /// <summary>
        /// SQLite keeps the foreign_keys setting per connection, so it must be set on each new
        /// connection; with OFF, rows may reference rows that don't exist yet.
        /// </summary>
        private void SetForeignKeysEnabled(bool isEnabled)
        {
            string boolParameterDefinition = isEnabled ? "ON" : "OFF";

            connection.Execute($"PRAGMA foreign_keys = {boolParameterDefinition};");
        }

        /// <summary>
        /// One file per user-and-company pair. Both Guids use the default hyphenated 36-character
        /// format, so the same pair always maps to the same file name.
        /// </summary>
        private string GetDatabasePath(Guid userIdParam, Guid companyIdParam)
        {
            const string DatabaseFilenameFormat = "Pohoda_{0}_{1}.db3";

            var databaseFilename = string.Format(DatabaseFilenameFormat,
                                                 userIdParam,
                                                 companyIdParam);
            return Path.Combine(GetDatabaseDirectory(), databaseFilename);
        }

        /// <summary>
        /// Runs inside ExecuteAsync, holding the connection lock. It creates the change-log table
        /// and seeds it from the legacy version stored in company settings, handing over a callback
        /// that clears that stored value. Then it migrates and clears sync dates.
        /// </summary>
        private void EnsureCorrectDbVersionInstalled()
        {
            DatabaseMigrationService databaseMigrationService = DatabaseMigrationService.CreateInstance(this.connection);

            databaseMigrationService.InitializeSchemaChangeLogTableStructure();

            databaseMigrationService.InitializeSchemaChangeLogWithLegacyDbVersion(
                () => SettingsProvider.CompanySettings.GetLegacyDbVersion(),
                () => SettingsProvider.CompanySettings.ClearLegacyDbVersion());

            var result = databaseMigrationService.Migrate();

            // Runs before the IsOk check, so migrations that succeeded still reset their sync
            // dates even when a later one fails and the exception below is thrown.
            ClearSyncDates(result);

            if (!result.IsOk)
            {
                throw new AppException(
                    $"MphDbMigrationError",
                    $"Database migration to newest version failed: {result.ErrorType:G}",
                    result.Exception);
            }
        }

        /// <summary>
        /// Reads the ForceSyncFor attributes on the runtime type of each migration that succeeded.
        /// An entity type name takes precedence over CommonDataSyncDateType, and an attribute with
        /// neither (null name and type None) clears nothing. If anything was cleared, the overall
        /// sync date is cleared once at the end.
        /// </summary>
        private void ClearSyncDates(MigrationResult result)
        {
            bool clearOverallSyncDate = false;

            foreach (var successfullyExecutedMigration in result.SuccessfullyExecutedMigrations)
            {
                foreach (ForceSyncForAttribute forceSyncForAttributeItem in successfullyExecutedMigration.GetType()
                                                                                                         .GetCustomAttributes<ForceSyncForAttribute>())
                {
                    if (forceSyncForAttributeItem.EntityTypeName is not null)
                    {
                        // With a sync type given, only that type's date is cleared, and its
                        // last-row-id key is cleared too when the type is DownloadChangedEntities.
                        if (forceSyncForAttributeItem.IsEntitySyncTypeSpecified)
                        {
                            SettingsProvider.CompanySettings.ClearSyncDate(forceSyncForAttributeItem.EntityTypeName,
                                                                           forceSyncForAttributeItem.EntitySyncType);

                            if (forceSyncForAttributeItem.EntitySyncType == EntitySyncTypeEnum.DownloadChangedEntities)
                            {
                                SettingsProvider.CompanySettings.ClearLastRowIdKey(forceSyncForAttributeItem.EntityTypeName,
                                                                                   forceSyncForAttributeItem.EntitySyncType);
                            }
                        }
                        else
                        {
                            // With no sync type, both the changed and deleted download dates are
                            // cleared, but only the changed-entities type gets its last-row-id key
                            // cleared.
                            SettingsProvider.CompanySettings.ClearSyncDate(forceSyncForAttributeItem.EntityTypeName,
                                                                           EntitySyncTypeEnum.DownloadChangedEntities);
                            SettingsProvider.CompanySettings.ClearLastRowIdKey(forceSyncForAttributeItem.EntityTypeName,
                                                                               EntitySyncTypeEnum.DownloadChangedEntities);

                            SettingsProvider.CompanySettings.ClearSyncDate(forceSyncForAttributeItem.EntityTypeName,
                                                                           EntitySyncTypeEnum.DownloadDeletedEntities);
                        }

                        clearOverallSyncDate = true;
                    }
                    else if (forceSyncForAttributeItem.CommonDataSyncDateType != CommonDataSyncTypeEnum.None)
                    {
                        SettingsProvider.CompanySettings.ClearSyncDate(forceSyncForAttributeItem.CommonDataSyncDateType);
                        clearOverallSyncDate = true;
                    }
                }
            }

            if (clearOverallSyncDate)
            {
                SettingsProvider.CompanySettings.ClearOverallSyncDate();
            }
        }

        /// <summary>
        /// Safe to call repeatedly, also from several threads; after it, the Connection getter reinitializes on next use.
        /// The connection is closed under its lock, once the work running on it (ExecuteAsync) has ended.
        /// </summary>
        public void Clear()
        {
            // Snapshot of the field. The compare-exchange below nulls it only if it still holds
            // this instance, so a second concurrent Clear finds null or loses the exchange and
            // skips disposal.
            var open = connection;
            if (!(open is null))
            {
                using (open.Lock())
                {
                    if (Interlocked.CompareExchange(ref connection, null, open) == open)
                    {
                        open.Close();
                        open.Dispose();
                    }
                }
            }

            // Reset even when there was no connection, so Clear on a fresh provider just leaves it
            // uninitialized.
            CurrentDbPath = null;

            isInitialized = false;
        }

        /// <summary>
        /// The token is checked only before the action starts: Task.Run returns a cancelled task
        /// for an already-cancelled token, and the check inside covers cancellation while the task
        /// is queued. Once the lock is held, the action runs to completion. Reading Connection on
        /// the pool thread may trigger the blocking reinitialization.
        /// </summary>
        public Task ExecuteAsync(Action action, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();

                using (Connection.Lock())
                {
                    action.Invoke();
                }
            }, token);
        }

        /// <summary>
        /// Same as the overload above, but returns the action's value through the task.
        /// </summary>
        public Task<TResult> ExecuteAsync<TResult>(Func<TResult> action, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();

                using (Connection.Lock())
                {
                    return action.Invoke();
                }
            }, token);
        }

        /// <summary>
        /// InitializeConnection creates this directory and GetDatabasePath calls it again, so both
        /// calls need to return the same path.
        /// </summary>
        protected abstract string GetDatabaseDirectory();

    }
}
