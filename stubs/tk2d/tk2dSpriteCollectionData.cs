// Stand-in for tk2dSpriteCollectionData (2D Toolkit): a sprite collection; here it learns sprite names as they are
// set and numbers them in that order, so names and ids map both ways.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    static readonly List<string> sharedNames = new List<string>();
    readonly List<string> spriteNames = new List<string>();

    static List<string> NamesOf(tk2dSpriteCollectionData c) { return (object)c != null ? c.spriteNames : sharedNames; }

    internal static int IdOf(tk2dSpriteCollectionData c, string name)
    {
        List<string> names = NamesOf(c);
        int id = names.IndexOf(name);
        if (id < 0) { names.Add(name); id = names.Count - 1; }
        return id;
    }

    internal static string NameOf(tk2dSpriteCollectionData c, int id)
    {
        List<string> names = NamesOf(c);
        return id >= 0 && id < names.Count ? names[id] : null;
    }
}
