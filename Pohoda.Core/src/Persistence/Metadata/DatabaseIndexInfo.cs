/*
 * Holds an index name and its CREATE statement as read from sqlite_master.
 */
namespace Pohoda.Core.Persistence.Metadata
{
    public class DatabaseIndexInfo
    {
        public string Name { get; set; }
        public string Sql { get; set; }

        public override string ToString() => Name;
    }
}
