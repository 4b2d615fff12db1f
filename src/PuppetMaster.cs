/*
 * Sends global updates and waits to one shared Puppet per ActiveState, made on first use on a new
 * object named PuppetMaster plus the state, such as PuppetMasterPlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PuppetMaster
{
    static Dictionary<ActiveState, Puppet> puppets = new Dictionary<ActiveState, Puppet>();

    static Puppet get(ActiveState state)
    {
        Puppet puppet;
        // A destroyed Puppet tests false, so it is replaced by a fresh one, without the old one's
        // updates and waits.
        if (!puppets.TryGetValue(state, out puppet) || !puppet)
        {
            puppet = puppets[state] = new GameObject("PuppetMaster" + state).AddComponent<Puppet>();
            puppet.activeState = state;
        }
        return puppet;
    }

    public static void SetUpdate(Action action, string name, ActiveState state, int order, bool always)
    {
        get(state).SetUpdate(action, name, order, always);
    }

    public static void WaitToDo(Action action, int frames, ActiveState state = ActiveState.Generic)
    {
        get(state).WaitToDo(action, frames);
    }
}
