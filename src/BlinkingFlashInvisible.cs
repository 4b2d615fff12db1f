/*
 * Blinks all non-shadow child sprites between upColor and downColor, with separate lengths for the
 * up phase and the down phase. With opaque set, it also hides this object's renderer during the
 * down phase. On first use, Blink caches the sprites and the Puppet. It then registers update when
 * there is one sprite, or updateMult when there are several. Each tick counts the total time down
 * and flips the phase when the phase counter reaches zero. stop paints defaultColor on the cached
 * sprites, clears blinking, unregisters and shows the renderer again when opaque is set.
 */
using UnityEngine;
using System.Linq;
public class BlinkingFlashInvisible : MonoBehaviour
{
    tk2dBaseSprite sprite;
    tk2dBaseSprite[] sprites;
    [SerializeField]
    Puppet puppet;
    public Puppet externalPuppet
    {
        set
        {
            puppet = value;
        }
    }
    int remainingTime, timeForSwitch, curTimeForSwitch;
    public string flashStance;
    bool up;
    [System.NonSerialized]
    public bool blinking = false;
    public Color upColor, downColor, defaultColor;
    int timeDown;
    [SerializeField]
    public bool opaque;

    public void Blink(
        int time = 45,
        int frequency = 2,
        int timeDown = 0
        )
    {
        blinking = true;
        // A timeDown of 0 makes the down phase last frequency ticks, the same as the up phase.
        if (timeDown != 0)
        {
            this.timeDown = timeDown;
        }
        else
        {
            this.timeDown = frequency;
        }
        remainingTime = time;
        timeForSwitch = curTimeForSwitch = frequency;
        // sprite also works as the cache flag. If no sprite is found, it stays null and the next
        // Blink searches again.
        if (sprite == null)
        {
            sprites = (from eccolo in GetComponentsInChildren<tk2dBaseSprite>()
                where eccolo.name != "shadow"
                select eccolo).ToArray();
            if (puppet == null)
            {
                puppet = GetComponent<Puppet>();
            }
            // When there are no sprites, nothing is registered, and blinking stays true until stop
            // is called.
            if (sprites.Length == 0) return;
            sprite = sprites[0];
            // sprites is kept only when there are two or more. A lone sprite is handled through
            // sprite by update.
            if (sprites.Length <= 1)
            {
                sprites = null;
            }
        }
        if (sprites == null)
        {
            puppet.SetUpdate(update, "BlinkingFlash", 0, true);
        }
        else
        {
            puppet.SetUpdate(updateMult, "BlinkingFlash", 0, true);
        }
    }
    
    void updateMult()
    {
        if (--remainingTime <= 0)
        {
            stop();
        }
        else
        {
            if (--curTimeForSwitch <= 0)
            {
                // Blink never resets up, so a new blink continues from the phase where the last
                // one stopped. After a flip, the counter is reloaded with the length of the phase
                // just entered. For example, with frequency 2 and timeDown 4, the sprites stay up
                // for 2 ticks and down for 4.
                up = !up;
                if (up)
                {
                    curTimeForSwitch = timeForSwitch;
                }
                else
                {
                    curTimeForSwitch = timeDown;
                }

                if (up)
                {
                    if (sprite != null)
                    {
                        sprite.color = upColor;
                    }
                    // sprite is sprites[0], so here the first sprite is colored twice.
                    int i = sprites.Length;
                    while (i-- > 0)
                    {
                        sprites[i].color = upColor;
                    }
                }
                else
                {
                    if (sprite != null)
                    {
                        sprite.color = downColor;
                    }
                    int i = sprites.Length;
                    while (i-- > 0)
                    {
                        sprites[i].color = downColor;
                    }
                }
            }
        }
    }
    void update()
    {
        if (--remainingTime <= 0)
        {
            stop();
        }
        else
        {
            if (--curTimeForSwitch <= 0)
            {
                up = !up;
                if (up)
                {
                    curTimeForSwitch = timeForSwitch;
                }
                else
                {
                    curTimeForSwitch = timeDown;
                }
                
                if (up)
                {
                    sprite.color = upColor;
                    // opaque also turns the renderer on this GameObject on and off, on top of the
                    // color change.
                    if (opaque)
                    {
                        renderer.enabled = true;
                    }
		     
                }
                else
                {
                    
                    sprite.color = downColor;
                    if (opaque)
                    {
                        renderer.enabled = false;
                    }
                }
            }
        }
    }
    public void stop()
    {
        // sprites is null in single-sprite mode, so the loop is skipped and only sprite is reset
        // below.
        if (sprites != null)
        {
            int i = sprites.Length;
            while (i-- > 0)
            {
                sprites[i].color = defaultColor;
            }
        }
        blinking = false;
        if(sprite != null){
        sprite.color = defaultColor;
        }
        if(puppet != null){
		puppet.SetUpdate(null, "BlinkingFlash", 0, true);
	}
	// This brings the renderer back in case stop came during a down phase.
	if (opaque)
        {
            renderer.enabled = true;
        }
    }
}
