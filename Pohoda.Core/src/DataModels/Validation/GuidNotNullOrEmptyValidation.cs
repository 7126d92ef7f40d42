/*
 * Passes only a Guid value for which IsEmpty() is false; null or a value of any other type fails.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class GuidNotNullOrEmptyValidation : ValidationAttribute
	{

		public override bool IsValid(object value)
		{
			if (value is Guid guid)
			{
				return guid.IsEmpty() == false;
			}

			return false;
		}
	}
}
