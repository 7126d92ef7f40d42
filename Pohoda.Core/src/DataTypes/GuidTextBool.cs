/*
 * Adds a mutable IsSet flag to GuidText; equality still depends only on the Guid.
 */
using System;

namespace Pohoda.Core.DataTypes
{
	public class GuidTextBool : GuidText
	{
		public GuidTextBool(Guid guid, string text, bool isSet) : base(guid, text)
		{
			IsSet = isSet;
		}

		public bool IsSet { get; set; }
	}
}
