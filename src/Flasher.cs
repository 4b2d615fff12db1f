/*
 * Sets the sprites to a flash color at once, then tweens them back to defaultColor over time with
 * an ease-in, through the Puppet under the name "flash". A lone sprite's color is tweened
 * directly. For several sprites, the tween changes the curCol field instead, and on each tween
 * update updateColMultiple copies curCol to every sprite.
 */
using Holoville.HOTween;
using UnityEngine;
public class Flasher : MonoBehaviour
{
    public Color defaultColor;
    tk2dBaseSprite spr;
    tk2dBaseSprite[] sprs;
    Puppet pup;
    [System.NonSerialized]
    public Color curCol;
    void Awake()
    {
        sprs = GetComponentsInChildren<tk2dBaseSprite>();
        // When there is exactly one sprite, only spr is kept, and that choice decides which branch
        // flash takes.
        if (sprs.Length == 1)
        {
            spr = sprs[0];
            sprs = null;
        }
        pup = GetComponent<Puppet>();
    }
    public void flash(Color color, float time)
    {
        if (spr != null)
        {
            spr.color = color;
            pup.Tween(spr, time, new TweenParms().Prop("color", defaultColor).
            Ease(EaseType.EaseInQuad), "flash");
        }
        else
        {
            int i = sprs.Length;
            while (i-- > 0)
            {
                sprs[i].color = color;
            }
            curCol = color;
            pup.Tween(this, time, new TweenParms().Prop("curCol", defaultColor).
                Ease(EaseType.EaseInQuad).OnUpdate(updateColMultiple), "flash");
        }
    }
    void updateColMultiple()
    {
        int i = sprs.Length;
        while (i-- > 0)
        {
            sprs[i].color = curCol;
        }
    }
}
