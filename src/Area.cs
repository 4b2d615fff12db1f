/*
 * Follows a transform at a size set by a range: updateRange scales x and y to it, bump jumps to
 * 1.15 times it and eases back over 0.2 s, and disappear pools the object; bump needs init2 first,
 * which sets the Puppet it uses.
 */
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof(BlinkingFlashInvisible))]
public class Area : FollowingEffect
{
    public float myThreat;
    float range;

    public override void init2(Transform follow, float range)
    {
        base.init2(follow, range);
        updateRange(range);
    }

    public void init3(Transform follow, float value, float range)
    {
        init2(follow, range);
    }

    public void updateRange(float range)
    {
        this.range = range;
        transform.localScale = new Vector3(range, range, 1);
    }

    public void bump()
    {
        transform.localScale = new Vector3(range * 1.15f, range * 1.15f, 1);
        // Range 2 jumps to 2.3 and eases back to 2; reusing the name kills a bump that is still
        // running.
        pup.Tween(transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(range, range, 1)).Ease(EaseType.EaseOutQuad), "bump");
    }

    public void beginLastCall()
    {
        GetComponent<BlinkingFlashInvisible>().Blink(95);
    }

    public void disappear()
    {
        finishEffect();
    }
}
