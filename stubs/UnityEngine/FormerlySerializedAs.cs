// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine): plain .NET replacement so the
// game's scripts compile off-engine; it only records the old field name.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; private set; }
    }
}
