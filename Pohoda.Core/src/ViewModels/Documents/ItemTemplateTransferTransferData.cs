/*
 * Holds a list of transferred item-template entries as quantity differences. The constructor
 * stores the given list, and the property can be replaced later.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.Documents
{
	public class ItemTemplateTransferTransferData
	{
		public List<TransferredItemTemplateInfo> TransferredItemTemplateQuantityDifferences { get; set; }

		public ItemTemplateTransferTransferData(List<TransferredItemTemplateInfo> transferredItemTemplateQuantityDifferences)
		{
			TransferredItemTemplateQuantityDifferences = transferredItemTemplateQuantityDifferences;
		}
	}
}
