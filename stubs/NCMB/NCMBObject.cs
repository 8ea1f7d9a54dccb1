// Stand-in for NCMB.NCMBObject (NIFCLOUD mobile backend SDK): one data-store object. Saves, fetches and deletes go to
// the local store (NCMBStore); the callback runs on a later engine frame, as the SDK's would.
using System;
using System.Collections.Generic;

namespace NCMB
{
    public class NCMBObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly HashSet<string> dirty = new HashSet<string>();
        readonly HashSet<string> removed = new HashSet<string>();

        public NCMBObject(string className) { ClassName = className; }

        public string ClassName { get; private set; }
        public string ObjectId { get; set; }
        public DateTime? CreateDate { get; internal set; }
        public DateTime? UpdateDate { get; internal set; }

        public object this[string key]
        {
            get
            {
                object v;
                if (!fields.TryGetValue(key, out v)) throw new KeyNotFoundException("NCMBObject has no key: " + key);
                return v;
            }
            set
            {
                fields[key] = value;
                dirty.Add(key);
                removed.Remove(key);
            }
        }

        public ICollection<string> Keys { get { return fields.Keys; } }

        public bool ContainsKey(string key) { return fields.ContainsKey(key); }

        public void Remove(string key)
        {
            if (fields.Remove(key)) { dirty.Remove(key); removed.Add(key); }
        }

        public NCMBRelation<T> GetRelation<T>(string key) where T : NCMBObject
        {
            object v;
            NCMBRelation<T> r = fields.TryGetValue(key, out v) ? v as NCMBRelation<T> : null;
            if (r == null)
            {
                NCMBRelationBase old = v as NCMBRelationBase;
                r = new NCMBRelation<T>(this, key, old != null ? old.TargetClass : null);
                fields[key] = r;
            }
            return r;
        }

        internal void MarkDirty(string key) { dirty.Add(key); }

        public void SaveAsync() { SaveAsync(null); }

        public void SaveAsync(NCMBCallback callback)
        {
            NCMBException e = NCMBStore.Save(this, fields, dirty, removed);
            if (e == null) { dirty.Clear(); removed.Clear(); }
            NCMBStore.Later(callback, e);
        }

        public void FetchAsync() { FetchAsync(null); }

        public void FetchAsync(NCMBCallback callback)
        {
            NCMBException e = NCMBStore.Fetch(this);
            NCMBStore.Later(callback, e);
        }

        public void DeleteAsync() { DeleteAsync(null); }

        public void DeleteAsync(NCMBCallback callback)
        {
            NCMBException e = NCMBStore.Delete(this);
            NCMBStore.Later(callback, e);
        }

        // Fills this object from a stored record (fetch and query results).
        internal void Load(string objectId, DateTime? created, DateTime? updated, Dictionary<string, object> values)
        {
            ObjectId = objectId;
            CreateDate = created;
            UpdateDate = updated;
            fields.Clear();
            dirty.Clear();
            removed.Clear();
            foreach (KeyValuePair<string, object> kv in values)
            {
                NCMBRelationBase rel = kv.Value as NCMBRelationBase;
                fields[kv.Key] = rel != null ? new NCMBRelation<NCMBObject>(this, kv.Key, rel.TargetClass) : kv.Value;
            }
        }
    }
}
