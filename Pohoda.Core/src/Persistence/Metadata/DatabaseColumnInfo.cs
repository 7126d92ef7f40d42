/*
 * Holds one row of SQLite's table_info output, a column's name and declared type.
 */
namespace Pohoda.Core.Persistence.Metadata
{
    public class DatabaseColumnInfo
    {
        public string Name { get; set; }
        public string Type { get; set; }
        
        public override string ToString() => $"{Name} {Type}";
    }
}
