// Stand-in for UnityEngine.ScriptableObject (Unity engine): plain .NET replacement so the game's scripts run
// off-engine. A data asset: not in the scene, so it gets no Start/Update.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
