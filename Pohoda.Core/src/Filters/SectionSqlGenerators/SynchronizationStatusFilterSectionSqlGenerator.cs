/*
 * Turns three synchronization checkboxes into SyncStatus conditions that are ORed together.
 * "Synchronized" means status 1 or 4 with document synchronization enabled. "Not synchronized"
 * means status 2, 16, 8 or 32. "Paused" matches documents with synchronization disabled.
 * GetSyncCondition and SyncPausedCondition build the single-column equality fragments, each with
 * its own parameter name.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
	public class SynchronizationStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<
		DocumentFilterSectionSqlGeneratorParams<SynchronizationStatusFilterSectionModel>,
		SynchronizationStatusFilterSectionModel,
		DocumentFilterSectionSqlGeneratorResult,
		DocumentAgendaFilterSqlGeneratorResult>
	{
		protected override SqlFragment GenerateWhereSqlPart(
			DocumentFilterSectionSqlGeneratorParams<SynchronizationStatusFilterSectionModel> filterSectionSqlGeneratorParams,
			DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
		{
			return BasicSqlGenerator.CreateOrStatement(
				CreateSynchronizationStatusWhereSqlParts(filterSectionSqlGeneratorParams)
			);
		}

		private IEnumerable<SqlFragment> CreateSynchronizationStatusWhereSqlParts(
			DocumentFilterSectionSqlGeneratorParams<SynchronizationStatusFilterSectionModel> generatorParams)
		{
			// With all three boxes ticked, no part is yielded and the section does not restrict
			// the status.
			if (generatorParams.FilterSectionModel.IsSynchronized &&
				generatorParams.FilterSectionModel.NotSynchronized &&
				generatorParams.FilterSectionModel.Paused)
			{
				yield break;
			}

			// With no box ticked, only documents with SyncStatus 0 match.
			if (!generatorParams.FilterSectionModel.IsSynchronized &&
				!generatorParams.FilterSectionModel.NotSynchronized &&
				!generatorParams.FilterSectionModel.Paused)
			{
				//None
				yield return GetSyncCondition(generatorParams, 0, "SyncNONE");
			}

			if (generatorParams.FilterSectionModel.IsSynchronized)
			{
				//Synchronized
				var conditionSyncOk = GetSyncCondition(generatorParams, 1, "SyncOK");
				var conditionSyncDeleted = GetSyncCondition(generatorParams, 4, "SyncDELETED");
				// The constant true parameter requires synchronization to stay enabled, so paused
				// documents are not counted as synchronized.
				var conditionSyncEnabled = SyncPausedCondition(generatorParams, CreateSqlQueryParameter(() => true, "IsSynchronized_SyncEnabled"));

				// ((SyncStatus = 1 OR SyncStatus = 4) AND IsDocumentSynchronizationToPhEnabled = 1)
				yield return BasicSqlGenerator.CreateAndStatement(
					BasicSqlGenerator.CreateOrStatement(conditionSyncOk, conditionSyncDeleted),
					conditionSyncEnabled);
			}

			// Every pending status listed here is ORed, so any one of them qualifies.
			if (generatorParams.FilterSectionModel.NotSynchronized)
			{
				//Not synchronized
				var conditionSyncNew = GetSyncCondition(generatorParams, 2, "SyncNEW");
				var conditionSyncChanged = GetSyncCondition(generatorParams, 16, "SyncCHANGED");
				var conditionSyncDeletedToSend = GetSyncCondition(generatorParams, 8, "SyncDELETED_TO_SEND");
				var conditionSyncNewAndDeleted = GetSyncCondition(generatorParams, 32, "SyncNEW_AND_DELETED");

				yield return BasicSqlGenerator.CreateOrStatement(
					conditionSyncNew,
					conditionSyncChanged,
					conditionSyncDeletedToSend,
					conditionSyncNewAndDeleted);
			}

			if (generatorParams.FilterSectionModel.Paused)
			{
				// Paused
				yield return SyncPausedCondition(generatorParams, CreateSqlQueryParameter(() => !generatorParams.FilterSectionModel.Paused, "IsPaused"));
			}
		}

		/// <summary>
		/// The distinct paramName for each status keeps the bound parameters from colliding when
		/// several conditions share one statement.
		/// </summary>
		private SqlFragment GetSyncCondition(DocumentFilterSectionSqlGeneratorParams<SynchronizationStatusFilterSectionModel> generatorParams, int syncStatus, string paramName)
		{
			return CreateConditionThat().Column(generatorParams.EntityTableInfo, "SyncStatus")
												.Equal()
												.ValueAsExpr(() => syncStatus, paramName)
												.Apply();
		}

		/// <summary>
		/// Compares the enabled flag column with a prepared boolean parameter rather than a
		/// literal.
		/// </summary>
		private SqlFragment SyncPausedCondition(DocumentFilterSectionSqlGeneratorParams<SynchronizationStatusFilterSectionModel> generatorParams, SqlQueryParameter<bool> queryParameter)
		{
			return CreateConditionThat().Column(generatorParams.EntityTableInfo, "IsDocumentSynchronizationToPhEnabled")
												.Equal()
												.ValueAsQueryParam(queryParameter)
												.Apply();
		}
	}
}
