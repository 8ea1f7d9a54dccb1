// Stand-in for NCMB.NCMBQuery<T> (NIFCLOUD mobile backend SDK): conditions, order, limit and skip, run against the
// local store (NCMBStore); the callback runs on a later engine frame. As in the SDK's "where" map, a new condition
// with the same key and operator replaces the old one.
using System.Collections;
using System.Collections.Generic;

namespace NCMB
{
    public class NCMBQuery<T> where T : NCMBObject
    {
        internal readonly Dictionary<string, Dictionary<string, object>> where = new Dictionary<string, Dictionary<string, object>>();
        internal readonly List<KeyValuePair<string, bool>> order = new List<KeyValuePair<string, bool>>();
        internal NCMBRelationBase relatedTo;

        public NCMBQuery(string className)
        {
            ClassName = className;
            Limit = 100;
        }

        public static NCMBQuery<T> GetQuery(string className) { return new NCMBQuery<T>(className); }

        public string ClassName { get; private set; }
        public int Limit { get; set; }
        public int Skip { get; set; }

        NCMBQuery<T> Where(string key, string op, object value)
        {
            Dictionary<string, object> ops;
            if (!where.TryGetValue(key, out ops) || op == "$eq") { ops = new Dictionary<string, object>(); where[key] = ops; }
            else ops.Remove("$eq");
            ops[op] = NCMBStore.Normalize(value);
            return this;
        }

        public NCMBQuery<T> WhereEqualTo(string key, object value) { return Where(key, "$eq", value); }
        public NCMBQuery<T> WhereNotEqualTo(string key, object value) { return Where(key, "$ne", value); }
        public NCMBQuery<T> WhereGreaterThan(string key, object value) { return Where(key, "$gt", value); }
        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value) { return Where(key, "$gte", value); }
        public NCMBQuery<T> WhereLessThan(string key, object value) { return Where(key, "$lt", value); }
        public NCMBQuery<T> WhereLessThanOrEqualTo(string key, object value) { return Where(key, "$lte", value); }
        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values) { return Where(key, "$in", values); }
        public NCMBQuery<T> WhereNotContainedIn(string key, IEnumerable values) { return Where(key, "$nin", values); }

        public NCMBQuery<T> OrderByAscending(string key) { order.Clear(); return AddAscendingOrder(key); }
        public NCMBQuery<T> OrderByDescending(string key) { order.Clear(); return AddDescendingOrder(key); }
        public NCMBQuery<T> AddAscendingOrder(string key) { order.Add(new KeyValuePair<string, bool>(key, false)); return this; }
        public NCMBQuery<T> AddDescendingOrder(string key) { order.Add(new KeyValuePair<string, bool>(key, true)); return this; }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            NCMBException e;
            List<NCMBObject> found = NCMBStore.Find(ClassName, where, relatedTo, order, Skip, Limit, out e);
            List<T> list = new List<T>();
            if (found != null) foreach (NCMBObject o in found) list.Add((T)o);
            NCMBStore.Later(() => { if (callback != null) callback(e == null ? list : null, e); });
        }

        public void CountAsync(NCMBCountCallback callback)
        {
            NCMBException e;
            List<NCMBObject> found = NCMBStore.Find(ClassName, where, relatedTo, null, 0, int.MaxValue, out e);
            int count = found != null ? found.Count : 0;
            NCMBStore.Later(() => { if (callback != null) callback(count, e); });
        }

        public void GetAsync(string objectId, NCMBGetCallback<T> callback)
        {
            NCMBException e;
            Dictionary<string, Dictionary<string, object>> byId = new Dictionary<string, Dictionary<string, object>>();
            byId["objectId"] = new Dictionary<string, object> { { "$eq", objectId } };
            List<NCMBObject> found = NCMBStore.Find(ClassName, byId, null, null, 0, 1, out e);
            if (e == null && found.Count == 0) e = new NCMBException(NCMBException.DATA_NOT_FOUND, "No data available.");
            T obj = e == null ? (T)found[0] : null;
            NCMBStore.Later(() => { if (callback != null) callback(obj, e); });
        }
    }
}
