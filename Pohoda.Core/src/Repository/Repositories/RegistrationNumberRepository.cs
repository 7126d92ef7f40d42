/*
 * Serves registration numbers of item templates: grid rows for one template, Guid and name pairs,
 * and deletion by template Guids. The grid query is assembled from fixed SQL fragments held in
 * fields. It joins the item template to get its unit.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories
{
	public class RegistrationNumberRepository : RegistrationNumberRepositoryBase<RegistrationNumberAgendaFilterModel>
	{
		/// <summary>
		/// AvailableQuantity is computed in SQL as Quantity minus ComplaintQuantity; for example,
		/// 10 with 3 in complaint gives 7.
		/// </summary>
		private readonly string selectPart = $"SELECT {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.Guid)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ExpirationDate)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.Name)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ItemTemplateGuid)}, {nameof(ItemTemplate)}.{nameof(ItemTemplate.Unit)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.Quantity)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ComplaintQuantity)}, ({nameof(RegistrationNumber)}.{nameof(RegistrationNumber.Quantity)} - {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ComplaintQuantity)}) AS AvailableQuantity";
		private readonly string fromPart = $" FROM {nameof(RegistrationNumber)}";
		/// <summary>
		/// The ? placeholder is bound to the id passed to GetAllByItemTemplateGuid.
		/// </summary>
		private readonly string wherePart = $" WHERE {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ItemTemplateGuid)} LIKE ?";
		/// <summary>
		/// Rows with an expiration date come first, earliest first, and rows without one come last;
		/// ties are ordered by normalized name.
		/// </summary>
		private readonly string orderByCasePart = $" CASE WHEN {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ExpirationDate)} IS NULL THEN 1 ELSE 0 END, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ExpirationDate)}, {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.NameNormalized)}";
		/// <summary>
		/// A LEFT JOIN keeps registration numbers whose template row is absent; their Unit is then
		/// NULL.
		/// </summary>
		private readonly string joinPart = $" LEFT JOIN {nameof(ItemTemplate)} ON {nameof(ItemTemplate)}.{nameof(ItemTemplate.Guid)} = {nameof(RegistrationNumber)}.{nameof(RegistrationNumber.ItemTemplateGuid)}";

		public List<RegistrationNumberGridRow> GetAllByItemTemplateGuid(Guid id, bool showOnlyAvailable)
		{
			var showOnlyAvailablePart = string.Empty;

			if (showOnlyAvailable)
			{
				// This filter uses the AvailableQuantity alias from the select part. It drops rows
				// with nothing left after complaints, such as 3 in stock with 3 in complaint.
				showOnlyAvailablePart += $" AND {nameof(RegistrationNumberGridRow.AvailableQuantity)} > 0";
			}

			// The fragment order is required: the join must come before WHERE, the extra AND must
			// follow it, and ORDER BY must be last.
			var sql = selectPart + fromPart + joinPart + wherePart + showOnlyAvailablePart + " ORDER BY " + orderByCasePart;
			return GetConnection().Query<RegistrationNumberGridRow>(sql, id);
		}

		public List<GuidNameHolder> GetIdWithNameByIdList(IEnumerable<Guid> ids)
		{
			// The Guids are inlined as a comma-separated quoted list built by the base helper.
			var sql = $"SELECT {nameof(RegistrationNumber.Guid)}, {nameof(RegistrationNumber.Name)} FROM {nameof(RegistrationNumber)} WHERE {nameof(RegistrationNumber.Guid)} IN ({GetCommaSeparatedQuotedGuidListQueryString(ids)})";
			return GetConnection().Query<GuidNameHolder>(sql);
		}

		public GuidNameHolder GetIdWithNameById(Guid id)
		{
			var sql = $"SELECT {nameof(RegistrationNumber.Guid)}, {nameof(RegistrationNumber.Name)} FROM {nameof(RegistrationNumber)}" + $" WHERE {nameof(RegistrationNumber.Guid)} = '{id}'";
			// FindWithQuery returns one row for the Guid, or null when it matches none.
			return GetConnection().FindWithQuery<GuidNameHolder>(sql);
		}

		public void DeleteAllRegistrationNumbersNotAccessibleDueToRights(IList<Guid> itemTemplateIds)
		{
			// Deletes by the ItemTemplateGuid column, so every registration number of the listed
			// templates is removed.
			DeleteAllByRelationIds(nameof(RegistrationNumber.ItemTemplateGuid), itemTemplateIds);
		}
	}
}
