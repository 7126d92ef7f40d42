/*
 * Copies the Guid, text and flag of a GuidTextBool and adds a user's full name.
 */
namespace Pohoda.Core.DataTypes
{
	public class GuidTextUser : GuidTextBool
	{
		public GuidTextUser(GuidTextBool guidText, string userFullName) : base(guidText.Guid, guidText.Text, guidText.IsSet)
		{
			UserFullName = userFullName;
		}

		public string UserFullName { get; }
	}
}
