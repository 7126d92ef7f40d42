/*
 * Holds a fixed sequence of four document EET statuses, namely Error, Waiting, InvalidData and
 * SimplifiedMode, grouped together as pending.
 */
using System.Collections.Generic;
using Velsara.Common.Util;

namespace Pohoda.Core.Eet
{
	public static class EetConstants
	{
		public static readonly IEnumerable<DocumentEetStatusEnum> PendingEetDocumentStatuses = Enumerables.Create(
			DocumentEetStatusEnum.Error,
			DocumentEetStatusEnum.Waiting,
			DocumentEetStatusEnum.InvalidData,
			DocumentEetStatusEnum.SimplifiedMode);
	}
}
