/*
 * Runs each action in parts once per frame, from a copy so actions may add or remove parts
 * meanwhile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FireworkParticle : MonoBehaviour
{
    public List<Action> parts = new List<Action>();

    void Update()
    {
        foreach (Action part in parts.ToArray())
        {
            part();
        }
    }
}
