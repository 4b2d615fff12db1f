/*
 * Named event lists: Listen adds an action once per name, CancelListen removes it, and Call runs a
 * name's actions in the order they were added; an unknown name does nothing.
 */
using System;
using System.Collections.Generic;

public class Caller
{
    Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

    public void Listen(string name, Action action)
    {
        List<Action> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = listeners[name] = new List<Action>();
        }
        if (!list.Contains(action))
        {
            list.Add(action);
        }
    }

    public void CancelListen(string name, Action action)
    {
        List<Action> list;
        if (listeners.TryGetValue(name, out list))
        {
            list.Remove(action);
        }
    }

    public void Call(string name)
    {
        List<Action> list;
        if (!listeners.TryGetValue(name, out list))
        {
            return;
        }
        // Runs from a copy, so listeners may listen or cancel while it runs: one cancelled earlier
        // in the same Call is skipped, and one added waits for the next Call.
        foreach (Action action in list.ToArray())
        {
            if (list.Contains(action))
            {
                action();
            }
        }
    }
}
