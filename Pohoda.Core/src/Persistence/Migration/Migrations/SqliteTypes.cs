namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Column types the migrations add; the member name is the type name written into the SQL.
    /// </summary>
    public enum SqliteTypes
    {
        Integer,
        Varchar,
        DateTime
    }
}
