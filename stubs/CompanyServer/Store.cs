// Stand-in for the company data server's storage: the users and, per company, its settings and
// each list of entities (named after the entity type, e.g. "BusinessPartner"), kept as JSON as the
// data file gives them and as the program sends them, with their change times, row ids and the
// deletions that "deleted since" reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace CompanyServer
{
    internal sealed class Record
    {
        public Guid Guid;
        public JsonObject Data;
        public DateTimeOffset Modified;
        public long RowId;
    }

    internal sealed class Collection
    {
        public readonly List<Record> Records = new List<Record>();
        public readonly List<(Guid Guid, DateTimeOffset Deleted)> Deletions = new List<(Guid, DateTimeOffset)>();
        public DateTimeOffset LastChange;

        public Record Find(Guid guid) => Records.FirstOrDefault(r => r.Guid == guid);
    }

    internal sealed class CompanyData
    {
        public Guid Guid;
        public JsonObject Settings;
        public DateTimeOffset SettingsChanged;
        public JsonObject RecordLimits;
        public readonly Dictionary<string, Collection> Collections = new Dictionary<string, Collection>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The devices that numbered documents, per user: installation id and the headers they sent.</summary>
        public readonly Dictionary<(Guid User, string Installation), JsonObject> Devices = new Dictionary<(Guid, string), JsonObject>();

        public Collection this[string name] => Collections.TryGetValue(name, out var c) ? c : Collections[name] = new Collection { LastChange = SettingsChanged };
    }

    internal sealed class Store
    {
        private DateTimeOffset last = DateTimeOffset.MinValue;
        private long rowId;

        public readonly List<JsonObject> Users = new List<JsonObject>();
        public readonly Dictionary<Guid, CompanyData> Companies = new Dictionary<Guid, CompanyData>();

        /// <summary>The server's clock, strictly increasing so that each change has its own time.</summary>
        public DateTimeOffset Now()
        {
            var now = DateTimeOffset.Now;
            return last = now > last ? now : last.AddTicks(1);
        }

        public static Store Load(string dataFile)
        {
            var store = new Store();
            var root = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            var loaded = store.Now();
            foreach (var user in root["Users"].AsArray())
                store.Users.Add(user.AsObject());
            foreach (var node in root["Companies"].AsArray())
            {
                var company = new CompanyData { Settings = node["Company"].AsObject(), RecordLimits = node["RecordLimits"]?.AsObject() ?? new JsonObject(), SettingsChanged = loaded };
                company.Guid = Json.Guid(company.Settings["Guid"]).Value;
                Stamp(company.Settings, loaded);
                foreach (var (name, list) in node.AsObject().Where(p => p.Value is JsonArray))
                    foreach (var entity in list.AsArray())
                        store.Put(company[name], entity.DeepClone().AsObject(), loaded);
                store.Companies[company.Guid] = company;
            }
            return store;
        }

        /// <summary>Stores the entity as sent under its Guid (a new one when it has none), stamped with the time.</summary>
        public Record Put(Collection collection, JsonObject entity, DateTimeOffset time)
        {
            var guid = Json.Guid(entity["Guid"]) ?? Json.Guid(entity["NsDocumentGuid"]) ?? Guid.Empty;
            if (guid == Guid.Empty && entity.ContainsKey("Guid"))
                entity["Guid"] = (guid = Guid.NewGuid()).ToString();
            Stamp(entity, time);
            var record = guid == Guid.Empty ? null : collection.Find(guid);
            if (record == null)
                collection.Records.Add(record = new Record { Guid = guid });
            record.Data = entity;
            record.Modified = time;
            record.RowId = ++rowId;
            collection.Deletions.RemoveAll(d => d.Guid == guid);
            collection.LastChange = time;
            return record;
        }

        public bool Delete(Collection collection, Guid guid, DateTimeOffset time)
        {
            var removed = collection.Records.RemoveAll(r => r.Guid == guid) > 0;
            if (removed)
            {
                collection.Deletions.Add((guid, time));
                collection.LastChange = time;
            }
            return removed;
        }

        private static void Stamp(JsonObject entity, DateTimeOffset time)
        {
            entity["ModifiedDate"] = time;
            if (entity.ContainsKey("Guid"))
                entity["ServerModifiedDate"] = time;
        }
    }
}
