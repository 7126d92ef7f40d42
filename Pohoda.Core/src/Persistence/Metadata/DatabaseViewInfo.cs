/*
 * Holds a view's name and CREATE VIEW text, filled from sqlite_master queries.
 */
namespace Pohoda.Core.Persistence.Metadata
{
    public class DatabaseViewInfo
    {
        public string Name { get; set; }
        public string Sql { get; set; }
    }
}
