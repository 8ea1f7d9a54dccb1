/*
 * Returns the components of type T on the object's descendants by taking GetComponentsInChildren
 * and dropping those on the object itself.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions {
    public static T[] GetComponentsInChildrenWithoutSelf<T>(this GameObject self)
        where T : Component
    {
        return self.GetComponentsInChildren<T>().Where(c => self != c.gameObject).ToArray();
    }
}
