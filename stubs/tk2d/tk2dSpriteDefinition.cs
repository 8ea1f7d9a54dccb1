// Stand-in for tk2dSpriteDefinition (2D Toolkit): one sprite of a collection; a blank 1x1 quad off-engine.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
    public Bounds GetUntrimmedBounds() { return GetBounds(); }
}
