/*
 * Makes a sprite blink by switching its color between an up color and a down color. The switching
 * runs on a per-tick update registered with the object's Puppet. Each constructor fills in any
 * missing colors and passes on to begin. begin caches the sprite and the Puppet, registers update
 * and shows the up color at once. update counts the total time down and flips the color every
 * frequency ticks. When the time runs out, destroy sets a fixed final color and unregisters.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
public class BlinkingFlash
{
    tk2dBaseSprite sprite;
    Puppet puppet;
    Color upColor, downColor;
    int remainingTime, timeForSwitch, curTimeForSwitch;
    bool up;
    bool full;
    public BlinkingFlash(GameObject go, Color upColor, Color downColor, int time = 30, int frequency = 2, bool full = false)
    {
        begin(go, upColor, downColor, time, frequency, full);
    }
    public BlinkingFlash(GameObject go, Color upColor, int time = 30, int frequency = 2, bool full = false)
    {
        // When no down color is given, transparent white is used.
        Color downColor = new Color(1, 1, 1, 0);
        begin(go, upColor, downColor, time, frequency, full);
    }
    public BlinkingFlash(GameObject go, int time = 30, int frequency = 2, bool full = false)
    {
        Color upColor = new Color(1, 0.96f, 0.96f, 1);
        Color downColor = new Color(1, 1, 1, 0);
        begin(go, upColor, downColor, time, frequency, full);
    }
    void begin(GameObject go, Color upColor, Color downColor, int time, int frequency, bool full)
    {
        up = true;
        sprite = go.GetComponent<tk2dBaseSprite>();
        puppet = go.GetComponent<Puppet>();
        puppet.SetUpdate(update, "BlinkingFlash", 0, true);
        this.upColor = upColor;
        this.downColor = downColor;
        remainingTime = time;
        timeForSwitch = curTimeForSwitch = frequency;
        sprite.color = upColor;
        this.full = full;
    }
    void update()
    {
        // With time 30 and frequency 2, the color flips on ticks 2, 4 and so on up to 28, which is
        // 14 flips. destroy runs on tick 30. A time of 1 or less ends on the first tick.
        if (--remainingTime <= 0)
        {
            destroy();
        }
        else
        {
            if (--curTimeForSwitch <= 0)
            {
                curTimeForSwitch = timeForSwitch;
                up = !up;
                if (up)
                {
                    sprite.color = upColor;
                }
                else
                {
                    sprite.color = downColor;
                }
            }
        }
    }
    void destroy()
    {
        // The final color does not depend on the blink colors: full ends on opaque white, and
        // otherwise the sprite ends on opaque black.
        if (full)
        {
            sprite.color = new Color(1, 1, 1, 1);
        }
        else
        {
            sprite.color = new Color(0, 0, 0, 1);
        }
        puppet.SetUpdate(null, "BlinkingFlash", 0, true);
        puppet = null;
        sprite = null;
    }
}
