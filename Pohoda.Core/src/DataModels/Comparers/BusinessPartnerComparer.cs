/*
 * Orders business partners by CompanyNameOrName using an ordinal comparison, which is
 * case-sensitive and culture-independent.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.DataModels.Comparers
{
	public class BusinessPartnerComparer : IComparer<BusinessPartner>
	{
		public int Compare(BusinessPartner x, BusinessPartner y)
		{
			return String.Compare(x.CompanyNameOrName, y.CompanyNameOrName, StringComparison.Ordinal);
		}
	}
}
