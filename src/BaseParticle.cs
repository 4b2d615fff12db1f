/*
 * Particle base: initMe caches the transform in re for subclasses, begin shows the renderer, and
 * each subclass supplies update.
 */
using UnityEngine;

public abstract class BaseParticle : MonoBehaviour
{
    public float vX, vY, vR;
    public bool preloaded;
    protected Transform re;

    public void initMe()
    {
        re = transform;
    }

    public void begin()
    {
        renderer.enabled = true;
    }

    public abstract bool update();
}
