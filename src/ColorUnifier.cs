/*
 * Applies one color to every tk2d sprite and text mesh under this object and remembers that color.
 * The lists are gathered in Awake and by refreshChilds. Children added later get the color only
 * after refreshChilds runs again.
 */
using UnityEngine;
public class ColorUnifier : MonoBehaviour
{
    tk2dBaseSprite[] sprites;
    tk2dTextMesh[] texts;
    Color _color = Color.white;
    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            // This covers the setter being called before Awake has filled the lists.
            if (sprites == null)
            {
                refreshChilds();
            }
            foreach (tk2dBaseSprite sprite in sprites)
            {
                sprite.color = value;
            }
            foreach (tk2dTextMesh text in texts)
            {
                text.color = value;
            }
            _color = value;
        }
    }
    void Awake()
    {
        refreshChilds();
    }
    public void refreshChilds()
    {
        sprites = GetComponentsInChildren<tk2dBaseSprite>();
        texts = GetComponentsInChildren<tk2dTextMesh>();
    }
}
