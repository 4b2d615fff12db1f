/*
 * init caches the animated sprite and the pool and hooks clip completion. After that, similiInit
 * plays the clip, and the object returns to its pool when the clip ends.
 */
using UnityEngine;

[RequireComponent(typeof(Pooled))]
[RequireComponent(typeof(Puppet))]
public class FX_Sprite : MonoBehaviour, IPoolable {
    tk2dAnimatedSprite sprite;
    Pooled pool;
    public void init() {
        sprite = GetComponent<tk2dAnimatedSprite>();
        pool = GetComponent<Pooled>();
        
        sprite.animationCompleteDelegate = onCompletePool;
    }
    void onCompletePool(tk2dAnimatedSprite sprite, int clipId) {
        pool.pool();
    }
    public void similiInit() {
        sprite.Play();
    }
}
