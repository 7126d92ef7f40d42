/*
 * Immutable pair of a Guid and display text. ToString returns the text, and equality and hashing
 * use only the Guid, so two instances with different text compare equal.
 */
using System;

namespace Pohoda.Core.DataTypes
{
	public class GuidText
	{
		public GuidText(Guid guid, string text)
		{
			Guid = guid;
			Text = text;
		}

		public Guid Guid { get; }

		public string Text { get; }

		public override string ToString() => Text;

		public override bool Equals(object obj)
		{
			if (obj is GuidText o)
			{
				return o.Guid.Equals(Guid);
			}

			return false;
		}

		public override int GetHashCode() => Guid.GetHashCode();
	}
}
