/*
 * Outcome of a migration run, built only through the Success and Error factories. Success sets
 * IsOk and an execution type, while the Error overloads clear IsOk and hold either an error type
 * or the exception. Each factory can also store the migrations that completed before the result
 * was made.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Velsara.Common.Migration
{
	public class MigrationResult
	{
		private List<IDatabaseMigration> successfullyExecutedMigrations = new List<IDatabaseMigration>();

		public static MigrationResult Success(MigrationExecutionType executionType, List<IDatabaseMigration> successfullyExecutedMigrations = null)
		{
			return new MigrationResult(executionType) { SuccessfullyExecutedMigrations = successfullyExecutedMigrations };
		}

		public static MigrationResult Error(MigrationErrorType errorType, List<IDatabaseMigration> successfullyExecutedMigrations = null)
		{
			return new MigrationResult(errorType) { SuccessfullyExecutedMigrations = successfullyExecutedMigrations };
		}

		public static MigrationResult Error(Exception e, List<IDatabaseMigration> successfullyExecutedMigrations = null)
		{
			return new MigrationResult(e) { SuccessfullyExecutedMigrations = successfullyExecutedMigrations };
		}

		private MigrationResult(MigrationExecutionType executionType)
		{
			IsOk = true;
			ExecutionType = executionType;
		}

		private MigrationResult(Exception exception)
		{
			IsOk = false;
			Exception = exception;
		}

		private MigrationResult(MigrationErrorType errorType)
		{
			IsOk = false;
			ErrorType = errorType;
		}

		public bool IsOk { get; }
		public MigrationExecutionType ExecutionType { get; }

		/// <summary>
		/// The setter passes the value through EmptyIfNull, and the field starts as an empty list.
		/// </summary>
		public List<IDatabaseMigration> SuccessfullyExecutedMigrations
		{
			get => successfullyExecutedMigrations;
			set => successfullyExecutedMigrations = value.EmptyIfNull();
		}

		/// <summary>
		/// Stays at its default on success results and on errors built from an exception.
		/// </summary>
		public MigrationErrorType ErrorType { get; }
		public Exception Exception { get; }
	}
}
