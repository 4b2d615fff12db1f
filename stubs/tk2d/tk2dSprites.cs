// Stand-in for 2D Toolkit's sprites and text: tk2d is a renderer and is not rebuilt. A sprite is the
// name of its image, kept as an id into one list of names; the art itself is not here.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> names = new List<string> { "" };
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int spriteId;

    public int GetSpriteIdByName(string name)
    {
        if (!names.Contains(name))
        {
            names.Add(name);
        }
        return names.IndexOf(name);
    }

    public void SetSprite(string name)
    {
        spriteId = GetSpriteIdByName(name);
    }

    public tk2dSpriteDefinition GetCurrentSpriteDef()
    {
        return new tk2dSpriteDefinition { name = names[spriteId] };
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return GetCurrentSpriteDef(); }
    }
}

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
    public Color color = Color.white;

    // Commit builds the text's mesh in 2D Toolkit; there is no mesh to build here.
    public void Commit()
    {
    }
}
