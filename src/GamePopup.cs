/*
 * Shows a pooled text popup: it sets and commits the text and replays the Timeline from the start.
 * With multiplier set, the Timeline's stopMaybe event pauses the popup and sets stopped until goOn
 * resumes it. Without multiplier, the listener is removed, so a reused popup plays through.
 */
using UnityEngine;
[RequireComponent(typeof(Puppet))]
[RequireComponent(typeof(FX_Anim))]
[RequireComponent(typeof(Pooled))]
public class GamePopup : MonoBehaviour, IPoolable
{
    tk2dTextMesh text;
    Timeline timeline;
    public bool stopped = false;
    public float normalScale;
    bool mult;
    public virtual void init()
    {
        text = GetComponentInChildren<tk2dTextMesh>();
        timeline = GetComponent<Timeline>();
        
    }
    public virtual void similiInit()
    {
    }
	public void show(string message, bool multiplier = false)
    {
        normalScale = transform.localScale.x;
        text.text = message;
        text.Commit();
        if (timeline)
        {
            timeline.Play(0);
        }
        stopped = false;
        if (multiplier)
        {
            // show can run again on a reused popup.
            timeline.caller.Listen("stopMaybe", stop);
        }
        else
        {
            timeline.caller.CancelListen("stopMaybe", stop);
        }
        mult = multiplier;
    }
    void stop()
    {
        // mult is checked as well, because the listener may still be attached from an earlier
        // show.
        if (mult)
        {
            timeline.Stop();
            stopped = true;
        }
    }
    public void goOn()
    {
        timeline.Play();
    }
}
