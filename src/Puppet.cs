/*
 * Runs an object's named per-frame updates, frame-count waits and named tweens. Each Update,
 * unless suspended, runs every update and then counts each pending wait down by one, running those
 * that reach zero.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Puppet : MonoBehaviour
{
    public ActiveState activeState;
    Dictionary<string, Action> updates = new Dictionary<string, Action>();
    List<Wait> waits = new List<Wait>();
    Dictionary<string, Tweener> tweens = new Dictionary<string, Tweener>();
    bool suspended;

    class Wait
    {
        public Action action;
        public int frames;
        public string name;
    }

    public void SetUpdate(Action action, string name, int order, bool always)
    {
        if (action == null)
        {
            CancelUpdate(name);
        }
        else
        {
            // Reusing a name replaces its action; a null action removes the name.
            updates[name] = action;
        }
    }

    public void CancelUpdate(string name)
    {
        if (name == null)
        {
            updates.Clear();
        }
        else
        {
            updates.Remove(name);
        }
    }

    /// <summary>
    /// A wait of 1 or less runs at its first countdown, since the test comes after the decrement; 3
    /// runs at the third.
    /// </summary>
    public void WaitToDo(Action action, int frames, string name = null)
    {
        waits.Add(new Wait { action = action, frames = frames, name = name });
    }

    public void CancelWaitToDo(string name = null)
    {
        // A null name removes every wait, named or not.
        waits.RemoveAll(wait => name == null || wait.name == name);
    }

    public void SuspendUpdate()
    {
        suspended = true;
    }

    public void ResumeUpdate()
    {
        suspended = false;
    }

    public Tweener Tween(object target, float seconds, TweenParms parms, string name)
    {
        Tweener old;
        // One tween per name: the old one is killed first.
        if (tweens.TryGetValue(name, out old))
        {
            old.Kill();
        }
        return tweens[name] = HOTween.To(target, seconds, parms);
    }

    public Tweener GetTween(string name)
    {
        Tweener tween;
        tweens.TryGetValue(name, out tween);
        return tween;
    }

    void Update()
    {
        if (suspended)
        {
            // Suspending holds updates and wait countdowns, but not tweens, which HOTween advances
            // on its own.
            return;
        }
        // The snapshot is taken before updates run, so a wait added by an update counts down from
        // the next frame.
        Wait[] pending = waits.ToArray();
        foreach (KeyValuePair<string, Action> update in new List<KeyValuePair<string, Action>>(updates))
        {
            Action current;
            // Skips an update cancelled or replaced by an earlier one in the same pass.
            if (updates.TryGetValue(update.Key, out current) && current == update.Value)
            {
                current();
            }
        }
        foreach (Wait wait in pending)
        {
            if (waits.Contains(wait) && --wait.frames <= 0)
            {
                waits.Remove(wait);
                wait.action();
            }
        }
    }
}
