// Stand-in for tk2dBaseSprite (2D Toolkit): holds the sprite's name/id, colour and scale; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] string spriteName = "";
    [SerializeField] tk2dSpriteCollectionData collection;

    public Color color = new Color(1f, 1f, 1f, 1f);
    public Vector3 scale = new Vector3(1f, 1f, 1f);

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; }
    }

    public int spriteId { get { return tk2dSpriteCollectionData.IdOf(collection, spriteName); } }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

    public tk2dSpriteDefinition GetCurrentSpriteDef() { return CurrentSprite; }

    public bool SetSprite(string name)
    {
        spriteName = name ?? "";
        // An unknown name is added to the collection and true is returned here, unlike 2D Toolkit,
        // which logs an error and returns false.
        tk2dSpriteCollectionData.IdOf(collection, spriteName);
        return true;
    }

    public bool SetSprite(string name, bool rebuild) { return SetSprite(name); }

    public void SetSprite(int newSpriteId)
    {
        string name = tk2dSpriteCollectionData.NameOf(collection, newSpriteId);
        if (name != null) spriteName = name;
    }

    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), 0f));
    }

    public Bounds GetUntrimmedBounds() { return GetBounds(); }
}
