/*
 * A pooled spark that drifts with drag and gravity, shrinks, and in its last updates fades and
 * spins, then returns itself to its pool. init must run first, because it sets the per-instance
 * id, sprite and pool that the launchers and update rely on. init3 drives update through
 * PuppetMaster under a key unique to this instance, while init2 adds update to a
 * FireworkParticle's parts list. Before pooling, update undoes whichever of these registrations
 * was made.
 */
using System;
using UnityEngine;

public class FireworkParticleParticle : MonoBehaviour, IPoolable
{
    private float vX;

    private float vY;

    private tk2dSprite spr;

    private float alpha;

    private Pooled pool;

    private float vR;

    /// <summary>
    /// Shared counter; each init takes the next value, so every instance gets a distinct update
    /// key.
    /// </summary>
    private static int IDs = 0;

    private int myId;

	private float scale = 1;

    private FireworkParticle pupe;

    public void init3(Puppet pup, float vX, float vY)
    {
        vX *= UnityEngine.Random.Range(0.7f, 1.3f);
        vY *= UnityEngine.Random.Range(0.7f, 1.3f);

        // Launch speed is a tenth of the jittered input, e.g. an input vX of 20 with factor 1.1
        // gives 2.2 units per update.
        this.vX = vX * 0.1f;
        this.vY = vY * 0.1f;

        vX += UnityEngine.Random.Range(-0.1f, 0.1f);
        vY += UnityEngine.Random.Range(-0.1f, 0.1f);

        PuppetMaster.SetUpdate(this.update, "updateMe" + this.myId, ActiveState.Generic, 0, true);

        this.alpha = UnityEngine.Random.Range(0.8f, 1f);
		
		this.scale = UnityEngine.Random.Range(0.8f, 1f);
		
		this.spr.scale = new Vector3(this.scale, this.scale, 0);

        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180*UnityEngine.Random.value));

        this.vR = 0;
        Color c = this.spr.color;
        c.a = this.alpha;
        this.spr.color = c;
        this.alpha -= 0.04f;
    }

    public void init2(FireworkParticle pup, float vX, float vY)
    {
        // The stored owner decides, when update ends the particle, which registration it undoes.
        this.pupe = pup;

        vX *= UnityEngine.Random.Range(0.7f, 1.3f);
        vY *= UnityEngine.Random.Range(0.7f, 1.3f);

        this.vX = vX * 0.1f;
        this.vY = vY * 0.1f;

        vX += UnityEngine.Random.Range(-0.1f, 0.1f);
        vY += UnityEngine.Random.Range(-0.1f, 0.1f);

        pupe.parts.Add(this.update);

        this.alpha = UnityEngine.Random.Range(0.8f, 1f);
		
		this.scale = UnityEngine.Random.Range(0.8f, 1f);
		
		this.spr.scale = new Vector3(this.scale,
		this.scale, 0);

        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180*UnityEngine.Random.value));

        this.vR = 0;
        Color c = this.spr.color;
        c.a = this.alpha; 
        this.spr.color = c;
        this.alpha -= 0.04f;
    }

    private void update()
    {
        // Each update moves by the velocity, then applies 1% drag and a constant downward pull of
        // 0.017.
        this.transform.position += new Vector3(this.vX, this.vY, 0);

        this.vX *= 0.99f;
        this.vY *= 0.99f;

        this.vY += -0.017f;

        // From scale 1, the scale drops below 0.42 on the 25th update and reaches 0 on the 42nd,
        // which ends the particle.
        this.scale -= 0.024f;

        if (this.scale < 0f)
        {
            this.scale = 0f;
        }

        this.spr.scale = new Vector3(this.scale, this.scale, 0);

        if (this.scale < 0.42f)
        {
            if (this.alpha < 0f)
                this.alpha = 0f;

            Color c = this.spr.color;
            c.a = this.alpha;
            this.spr.color = c;
            this.alpha -= 0.04f;

            // vR changes by 0.3 on each fading update, so the spin speeds up: 0.3, then 0.6, then
            // 0.9 degrees per step.
            this.vR -= 0.3f;
            this.transform.Rotate(new Vector3(0, 0, this.vR));
        }
        if (this.alpha <= 0 || this.scale <= 0)
        {
            if (this.pupe != null)
            {
                this.pupe.parts.Remove(this.update);
                // Clearing pupe keeps a later init3 launch from taking this branch.
                this.pupe = null;
            }
            else
            {
                PuppetMaster.SetUpdate(null, "updateMe" + this.myId, ActiveState.Generic, 0, true);
            }

            this.pool.pool();
        }
    }

    public void init()
    {
        this.myId = IDs++;
        this.spr = this.GetComponent<tk2dSprite>();
        this.pool = this.GetComponent<Pooled>();

        Master.caller.Listen("endGameplay", this.reset);
    }

    private void reset()
    {
        // When gameplay ends, the particle is hidden and parked far off-screen rather than pooled.
        this.renderer.enabled = false;
        this.transform.position = new Vector3(-1000, -1000, -1000);
    }

    void OnDestroy()
    {
         Master.caller.CancelListen("endGameplay", this.reset);
    }

	public void similiInit ()
	{

	}
}
