/*
 * Brings a SQLite database up to the application's schema version by running migration classes and
 * recording runs as SchemaChangeLog rows. Migrate reads the current version from the log. It then
 * either initializes a new database, running the migrations flagged for that and writing one log
 * row at the target version, or it runs each pending migration in version order, each with its own
 * log row. Subclasses supply the migration types, the version bounds and exception logging.
 * Initialize or the connection constructor must set the connection before any other call, and the
 * log table setup is meant to run before Migrate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Velsara.Common.Extensions;

namespace Velsara.Common.Migration
{
	public abstract class DatabaseMigrationServiceBase
	{
		public event MigrationsStartedHandler MigrationsStarted;
		public event MigrationBeganHandler MigrationBegan;
		public event MigrationProgressChangedHandler MigrationProgressChanged;

		/// <summary>
		/// Every listed type must carry DatabaseMigrationAttribute, or loading throws even when
		/// that type would be filtered out.
		/// </summary>
		protected abstract IEnumerable<Type> MigrationTypes { get; }
		/// <summary>
		/// A database version below this one is treated as uninitialized and goes through
		/// InitializeNewDb.
		/// </summary>
		protected abstract int FirstVersionWithMigrationSupport { get; }
		/// <summary>
		/// Target version; Migrate returns an error when the database is already newer than this.
		/// </summary>
		protected abstract int ApplicationDbVersion { get; }

		private IDbConnection connection;

		protected DatabaseMigrationServiceBase() { }

		protected DatabaseMigrationServiceBase(IDbConnection connection)
		{
			Initialize(connection);
		}

		public void Initialize(IDbConnection dbConnection)
		{
			connection = dbConnection;
		}

		public void InitializeSchemaChangeLogTableStructure()
		{
			EnsureSchemaChangeLogTableExistsWithCorrectStructure();
		}

		/// <summary>
		/// Call after the table setup, so that the table it counts and inserts into exists. Does
		/// nothing if the log has any row or the resolver is null or yields null. Otherwise it
		/// inserts a LegacyMigrations row with that version and calls the clear handler inside the
		/// same RunInTransaction call.
		/// </summary>
		public void InitializeSchemaChangeLogWithLegacyDbVersion(Func<int?> getLegacyDbVersionResolver, Action clearLegacyDbVersionHandler)
		{
			if (GetRecordCount<SchemaChangeLog>() > 0)
				return;

			var legacyVersion = getLegacyDbVersionResolver?.Invoke();
			if (!legacyVersion.HasValue)
				return;

			connection.RunInTransaction(() =>
			{
				var schemaChangeLog = CreateLegacyMigrationSchemaChangeLog(legacyVersion.Value);
				InsertRecord(schemaChangeLog);

				clearLegacyDbVersionHandler?.Invoke();
			});
		}

		/// <summary>
		/// A missing table is created from SchemaChangeLog as it is. An existing table goes through
		/// the overridable structure check, and any failure is rethrown with the original as its
		/// inner exception.
		/// </summary>
		private void EnsureSchemaChangeLogTableExistsWithCorrectStructure()
		{
			if (!ExistsSchemaChangeLogTable())
			{
				CreateSchemaChangeLogTable();
				return;
			}

			try
			{
				EnsureSchemaChangeLogTableHasCorrectStructure();
			}
			catch (Exception e)
			{
				throw new Exception("Error occured when migrating SchemaChangeLog table: " + e.Message, e);
			}
		}

		protected virtual void CreateSchemaChangeLogTable()
		{
			CreateTable<SchemaChangeLog>();
		}

		protected virtual void EnsureSchemaChangeLogTableHasCorrectStructure()
		{
			EnsureSchemaChangeLogExecutionDateColumnHasCorrectType();
		}

		protected virtual void EnsureSchemaChangeLogExecutionDateColumnHasCorrectType() { }

		private bool ExistsSchemaChangeLogTable()
		{
			return GetCreateTableScript("SchemaChangeLog") != null;
		}

		protected string GetCreateTableScript(string tableName)
		{
			return ExecuteScalar<string>("SELECT sql FROM sqlite_master WHERE tbl_name = ? AND type = 'table'", tableName);
		}

		/// <summary>
		/// Returns 0 when the log table is missing or no successful row is found; otherwise the
		/// Version of the successful row that GetLastOrDefault picks by ExecutionOrder.
		/// </summary>
		public int GetDatabaseVersion()
		{
			if (!ExistsSchemaChangeLogTable())
			{
				return 0;
			}

			return GetLastSuccessfulSchemaChangeLog()?.Version ?? 0;
		}

		public bool IsDbUninitialized(int dbVersion)
		{
			return dbVersion == 0 || dbVersion < FirstVersionWithMigrationSupport;
		}

		/// <summary>
		/// Example with ApplicationDbVersion 12 and FirstVersionWithMigrationSupport 5: version 12
		/// succeeds at once, 14 gives UnsupportedDbVersion, 3 goes to InitializeNewDb, and 9 runs
		/// the migrations numbered above 9.
		/// </summary>
		public MigrationResult Migrate()
		{
			var migrationToVersion = ApplicationDbVersion;
			var dbVersion = GetDatabaseVersion();

			if (migrationToVersion == dbVersion)
				return MigrationResult.Success(MigrationExecutionType.AlreadyCorrectVersion);

			if (dbVersion > migrationToVersion)
				return MigrationResult.Error(MigrationErrorType.UnsupportedDbVersion);

			if (IsDbUninitialized(dbVersion))
			{
				return InitializeNewDb();
			}

			return MigrateExistingDb();
		}

		/// <summary>
		/// Runs the migrations flagged IsAppliedOnNewDb in version order and inserts one log row at
		/// ApplicationDbVersion, all in one RunInTransaction call. DoAfterMigration is not called
		/// on this path. An exception is logged and returned without a migration list.
		/// </summary>
		protected virtual MigrationResult InitializeNewDb()
		{
			SchemaChangeLog changeLog;

			List<IDatabaseMigration> migrations = LoadMigrationsForNewDb().ToList();

			try
			{
				changeLog = CreateInitialDbMigrationSchemaChangeLog();

				connection.RunInTransaction(() =>
				{
					foreach (var m in migrations)
					{
						m.Up();
					}

					connection.Insert(changeLog);
				});
			}
			catch (Exception e)
			{
				LogException(e, $"{GetType().Name}.{nameof(InitializeNewDb)}");
				return MigrationResult.Error(e);
			}

			return MigrationResult.Success(MigrationExecutionType.NewDbInitialized, migrations);
		}

		/// <summary>
		/// Each pending migration runs and is logged on its own. A failure ends the loop, and the
		/// migrations that finished before it are listed in the error result.
		/// </summary>
		private MigrationResult MigrateExistingDb()
		{
			var migrations = LoadMigrationsForExistingDb();

			MigrationsStarted?.Invoke(this, new MigrationsStartedEventArgs(migrations.Select(i => i.Version).ToList(), migrations.Count));

			var migrationOrder = 0;
			var executedMigrationRecords = new List<IDatabaseMigration>();

			foreach (var migration in migrations)
			{
				MigrationBegan?.Invoke(this, new MigrationBeganEventArgs(migration.Version, migrationOrder));

				try
				{
					var progressableMigration = migration as IProgressableMigration;

					if (progressableMigration != null)
					{
						// While this migration runs, its progress events are forwarded through
						// MigrationProgressChanged. Progress is reset before ExecuteMigration and
						// finished after it.
						progressableMigration.ProgressChanged += OnMigrationProgressChanged;
						progressableMigration.ResetProgress();
					}

					ExecuteMigration(migration);

					if (progressableMigration != null)
					{
						progressableMigration.FinishProgress();
						progressableMigration.ProgressChanged -= OnMigrationProgressChanged;
					}

					executedMigrationRecords.Add(migration);
				}
				catch (Exception e)
				{
					LogException(e, $"{GetType().Name}.{nameof(MigrateExistingDb)}");
					return MigrationResult.Error(e, executedMigrationRecords);
				}

				migrationOrder++;
			}

			// Rereads the version from the log. Example: target 12 with pending migrations 10 and
			// 11 leaves the log at 11, so the result is DbVersionDoesNotMatch although every step
			// succeeded.
			if (GetDatabaseVersion() != ApplicationDbVersion)
			{
				return MigrationResult.Error(MigrationErrorType.DbVersionDoesNotMatch, executedMigrationRecords);
			}

			return MigrationResult.Success(MigrationExecutionType.DbMigrated, executedMigrationRecords);
		}

		private void OnMigrationProgressChanged(object sender, MigrationProgressChangedEventArgs eventArgs)
		{
			MigrationProgressChanged?.Invoke(sender, eventArgs);
		}

		protected SchemaChangeLog CreateInitialDbMigrationSchemaChangeLog()
		{
			var executionOrder = GetNextSchemaChangeLogExecutionOrder();

			return new SchemaChangeLog
			{
				Version = ApplicationDbVersion,
				MigrationId = "InitialDbMigration",
				ExecutionDate = DateTime.UtcNow,
				ExecutionOrder = executionOrder,
				ExecutionStatus = MigrationExecutionStatus.Success,
			};
		}

		private SchemaChangeLog CreateLegacyMigrationSchemaChangeLog(int version)
		{
			var executionOrder = GetNextSchemaChangeLogExecutionOrder();

			return new SchemaChangeLog
			{
				Version = version,
				MigrationId = "LegacyMigrations",
				ExecutionDate = DateTime.UtcNow,
				ExecutionOrder = executionOrder,
				ExecutionStatus = MigrationExecutionStatus.Success,
			};
		}

		/// <summary>
		/// MigrationId is the migration's class name. ExecutionOrder is one past the latest log row
		/// of any status, or 1 when the log is empty.
		/// </summary>
		protected SchemaChangeLog CreateSchemaChangeLog(IDatabaseMigration migration)
		{
			var executionOrder = GetNextSchemaChangeLogExecutionOrder();

			return new SchemaChangeLog
			{
				Version = migration.Version,
				MigrationId = migration.GetType().Name,
				ExecutionDate = DateTime.UtcNow,
				ExecutionOrder = executionOrder,
				ExecutionStatus = MigrationExecutionStatus.Success,
			};
		}

		protected IEnumerable<IDatabaseMigration> LoadMigrationsForNewDb()
		{
			return LoadMigrationsOrdered(a => a.IsAppliedOnNewDb);
		}

		private List<IDatabaseMigration> LoadMigrationsForExistingDb()
		{
			var dbVersion = GetDatabaseVersion();

			return LoadMigrationsOrdered(a => a.Version > dbVersion);
		}

		private List<IDatabaseMigration> LoadMigrationsOrdered(Func<DatabaseMigrationAttribute, bool> filter)
		{
			return LoadMigrations(filter).OrderBy(m => m.Version).ToList();
		}

		/// <summary>
		/// Lazily creates each type through its parameterless constructor and passes it the
		/// connection and its attribute's Version. The filter runs before the IDatabaseMigration
		/// check, so only matching types must implement it.
		/// </summary>
		private IEnumerable<IDatabaseMigration> LoadMigrations(Func<DatabaseMigrationAttribute, bool> filter)
		{
			foreach (var type in MigrationTypes)
			{
				var migrationAttribute = type.GetTypeInfo().GetCustomAttribute<DatabaseMigrationAttribute>();

				if (migrationAttribute == null)
					throw new Exception("Migration attribute not defined.");

				if (!filter(migrationAttribute)) continue;

				if (!typeof(IDatabaseMigration).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()))
				{
					throw new ArgumentException("Migration of unsupported type");
				}

				var migration = (IDatabaseMigration)Activator.CreateInstance(type);

				migration.Init(connection, migrationAttribute.Version);

				yield return migration;
			}
		}

		private int GetNextSchemaChangeLogExecutionOrder()
		{
			var latest = GetLastSchemaChangeLog();

			if (latest == null)
				return 1;

			return latest.ExecutionOrder + 1;
		}

		/// <summary>
		/// Up and the log insert share one RunInTransaction call. DoAfterMigration runs after that
		/// call returns, so an exception from it is reported as a failure even though the log row
		/// was already inserted.
		/// </summary>
		private void ExecuteMigration(IDatabaseMigration migration)
		{
			var changeLog = CreateSchemaChangeLog(migration);

			connection.RunInTransaction(() =>
			{
				migration.Up();
				connection.Insert(changeLog);
			});

			migration.DoAfterMigration();
		}

		#region Database communication methods

		protected abstract void LogException(Exception e, string sourceCodePositionId);

		#region Generic database communication methods

		private int GetRecordCount<TEntity>()
			where TEntity : class, new()
		{
			return connection.GetRecordCount<TEntity>();
		}

		private TEntity InsertRecord<TEntity>(TEntity entity)
			where TEntity : class
		{
			connection.Insert(entity);
			return entity;
		}

		private void CreateTable<TEntity>()
			where TEntity : class
		{
			connection.CreateTable<TEntity>();
		}

		private TResult ExecuteScalar<TResult>(string sql, params object[] args)
		{
			return connection.ExecuteScalar<TResult>(sql, args);
		}

		#endregion

		#region Schema change logs

		private SchemaChangeLog GetLastSuccessfulSchemaChangeLog()
		{
			return connection.GetLastOrDefault<SchemaChangeLog>(
				l => l.ExecutionStatus == MigrationExecutionStatus.Success,
				l => l.ExecutionOrder);
		}

		private SchemaChangeLog GetLastSchemaChangeLog()
		{
			// With a null filter, rows of every status count, so failed rows also advance the
			// execution order.
			return connection.GetLastOrDefault<SchemaChangeLog>(null, l => l.ExecutionOrder);
		}

		#endregion

		#endregion
	}
}
