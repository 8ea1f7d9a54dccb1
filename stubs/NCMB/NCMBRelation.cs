// Stand-in for NCMB.NCMBRelation<T> (NIFCLOUD mobile backend SDK): a relation field linking objects of one class.
// Add/Remove are applied to the stored link list when the owner is saved; GetQuery finds the stored linked objects.
using System.Collections.Generic;

namespace NCMB
{
    public abstract class NCMBRelationBase
    {
        internal readonly NCMBObject owner;
        internal readonly string key;
        internal readonly List<NCMBObject> added = new List<NCMBObject>();
        internal readonly List<NCMBObject> removed = new List<NCMBObject>();

        internal NCMBRelationBase(NCMBObject owner, string key, string targetClass)
        {
            this.owner = owner;
            this.key = key;
            TargetClass = targetClass;
        }

        public string TargetClass { get; internal set; }
    }

    public class NCMBRelation<T> : NCMBRelationBase where T : NCMBObject
    {
        internal NCMBRelation(NCMBObject owner, string key, string targetClass) : base(owner, key, targetClass) { }

        public void Add(T obj)
        {
            if (obj == null) return;
            if (TargetClass == null) TargetClass = obj.ClassName;
            added.Add(obj);
            removed.Remove(obj);
            if (owner != null) owner.MarkDirty(key);
        }

        public void Remove(T obj)
        {
            if (obj == null) return;
            removed.Add(obj);
            added.Remove(obj);
            if (owner != null) owner.MarkDirty(key);
        }

        public NCMBQuery<T> GetQuery()
        {
            NCMBQuery<T> q = new NCMBQuery<T>(TargetClass ?? "");
            q.relatedTo = this;
            return q;
        }
    }
}
