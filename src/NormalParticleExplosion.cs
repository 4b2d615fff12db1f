/*
 * A pooled burst of child particles that fly outward from a point. A Puppet update steps them
 * until none is alive, and then the object returns to its pool. init runs once. It uses the
 * BaseParticle children if there are any; otherwise it adds particleBehaviour to every other
 * transform under this object. It also records each child's local layout so that similiInit2 can
 * re-parent and reset the children before each explode. initParts gives every particle a velocity
 * and a spin. ParticlesListItem holds one saved layout.
 */
using UnityEngine;
public class NormalParticleExplosion : MonoBehaviour
{
    ParticlesListItem[] items;
    protected BaseParticle[] parts;
    public string particleBehaviour = "NormalParticle";
    public float explosionStrengthMin, explosionStrengthMax;
    public float explosionXForce, explosionYForce;
    public float randomFactor;
    public float rotationSpeed = 7;
    Pooled pool;
    public bool animatedSprites = false;
    public tk2dAnimatedSprite[] anims;
    Puppet pup;
    /// <summary>
    /// inited makes init run once. firstInit limits the preload handling in initParts to the first
    /// explosion.
    /// </summary>
    bool inited = false;
    bool _looksStraight = true;
    bool firstInit = true;
    public void explode(Transform trans, Vector3 diff, bool useAsParent = false)
    {
        // The children are put back under this object in their saved layout before it moves, so
        // the whole burst starts at the new position.
        similiInit2();
        transform.parent = trans.parent;
        Vector3 scale = trans.localScale;
        // x and y copy the source's scale, but z is forced to 1.
        scale.z = 1;
        transform.localScale = scale;
            transform.rotation = trans.rotation;
            gameObject.layer = trans.gameObject.layer;
                transform.position = trans.position + diff;
        
        initParts(parts);
        if (animatedSprites)
        {
            int i = anims.Length;
            while (i-- > 0)
            {
                anims[i].Play();
            }
        }
        // The particles are stepped each tick until update pools the object.
        pup.SetUpdate(update, "update", 0, true);
    }
    public void explode(Vector3 pos)
    {
        similiInit2();
        Vector3 scale = new Vector3(1,1, 1);
        scale.z = 1;
        transform.localScale = scale;
        transform.position = pos;
        initParts(parts);
        if (animatedSprites)
        {
            int i = anims.Length;
            while (i-- > 0)
            {
                anims[i].Play();
            }
        }
        pup.SetUpdate(update, "update", 0, true);
    }
    protected virtual void initParts(BaseParticle[] parts)
    {
        int i = parts.Length;
        Vector3 origin = transform.position;
        while (i-- > 0)
        {
            BaseParticle t = parts[i];
            // On the first explosion, each particle gets the pool's preloaded flag and, when that
            // flag is set, survives scene loads.
            if (firstInit)
            {
                if (pool.preloaded) DontDestroyOnLoad(t.gameObject);
                t.preloaded = pool.preloaded;
            }
            t.gameObject.layer = gameObject.layer;
            // The direction runs from the burst's origin to the particle. It is jittered by up to
            // randomFactor on x and y, biased by the X and Y forces, normalised, and then scaled
            // by a random strength between the min and the max.
            Vector3 diff = t.transform.position - origin;
            diff.x += Random.Range(-randomFactor, randomFactor);
            diff.y += Random.Range(-randomFactor, randomFactor);
            diff += new Vector3(explosionXForce, explosionYForce);
            diff.Normalize();
            // The spin uses the local position with x scaled by the Y force and y by the X force.
            // Example: local (1,0) with forces (0,1) stays (1,0). With rotationSpeed 7 that gives
            // vR = (-7 + r) * 0.5, where r is an int from -3 to 2.
            Vector3 rom = t.transform.localPosition;
            rom.x *= explosionYForce;
            rom.y *= explosionXForce;
            rom.Normalize();
            t.vR = ((rom.x + rom.y) * -rotationSpeed + Random.Range(-3,3))*0.5f;
            diff *= Random.Range(explosionStrengthMin, explosionStrengthMax);
            t.vX = diff.x;
            t.vY = diff.y;
            t.begin();
        }
        firstInit = false;
    }
    public void init()
    {
        if (inited) return;
        inited = true;
        pool = GetComponent<Pooled>();
        pup = GetComponent<Puppet>();
        if (animatedSprites)
        {
            anims = GetComponentsInChildren<tk2dAnimatedSprite>();
        }
        parts = GetComponentsInChildren<BaseParticle>();
        // The indices in items and parts match, which lets similiInit2 pair each saved layout with
        // its particle.
        if (parts.Length > 0)
        {
            int i = parts.Length;
            items = new ParticlesListItem[i];
            while (i-- > 0)
            {
                BaseParticle child = parts[i];
                if (pool.preloaded) DontDestroyOnLoad(child.gameObject);
                Transform t = child.transform;
                child.preloaded = pool.preloaded;
                ParticlesListItem item = new ParticlesListItem(t, t.localPosition, t.localRotation, t.localScale);
                items[i] = item;
                parts[i].initMe();
            }
        }
        else
        {
            // GetComponentsInChildren includes this object's own transform, so there are n - 1
            // slots and this transform is skipped below.
            Transform[] transforms = GetComponentsInChildren<Transform>();
            int n = transforms.Length;
            int d = 0;
            items = new ParticlesListItem[n - 1];
            parts = new BaseParticle[n - 1];
            while (n-- > 0)
            {
                Transform ttransform = transforms[n];
                if (ttransform != transform)
                {
                    GameObject go = ttransform.gameObject;
                    if (pool.preloaded) DontDestroyOnLoad(go);
                    ParticlesListItem item = new ParticlesListItem(ttransform, ttransform.localPosition, ttransform.localRotation, ttransform.localScale);
                    items[d] = item;
                    // The added component is cast to BaseParticle, so particleBehaviour has to
                    // name a BaseParticle type.
                    parts[d] = (BaseParticle)go.AddComponent(particleBehaviour);
                    parts[d].preloaded = pool.preloaded;
                    parts[d].initMe();
                    d++;
                }
            }
        }
        // Preloaded pools gather their particles back on endGameplay. OnDestroy removes this
        // listener.
        if (pool.preloaded)
        {
            Master.caller.Listen("endGameplay", onEndGameplayRetrieve);
        }
    }
    /// <summary>
    /// Re-parents every particle under this object and hides its renderer.
    /// </summary>
    void onEndGameplayRetrieve()
    {
        int i = parts.Length;
        while (i-- > 0)
        {
            parts[i].transform.parent = transform;
            parts[i].renderer.enabled = false;
        }
    }
    public void similiInit2()
    {
        // Before init has filled parts, this does nothing.
        if (parts == null) return;
        int i = items.Length;
        while (i-- > 0)
        {
            ParticlesListItem item = items[i];
            BaseParticle child = parts[i];
            item.transform.parent = transform;
            item.transform.localPosition = item.position;
            item.transform.localRotation = item.rotation;
            item.transform.localScale = item.scale;
            // Only the linear velocity is cleared here; initParts sets vR again.
            child.vX = 0;
            child.vY = 0;
        }
    }
    public void normalize()
    {
        
        
    }
    public void update()
    {
        int i = parts.Length;
        int numAlive = 0;
        while (i-- > 0)
        {
            // Every particle is stepped on every tick, even ones already dead. The burst ends only
            // when all of them return false, for example when each NormalParticle is below y
            // -1000.
            if (parts[i].update())
            {
                numAlive++;
            }
        }
        if (numAlive == 0)
        {
            pool.pool();
            if (animatedSprites)
            {
                int g = anims.Length;
                while (g-- > 0)
                {
                    anims[g].Stop();
                }
            }
        }
    }
    public void stop()
    {
        // A second stop, or a stop after update has already pooled the object, does nothing.
        if (!pool.pooled)
        {
            if (animatedSprites)
            {
                int i = anims.Length;
                while (i-- > 0)
                {
                    anims[i].Stop();
                }
            }
            similiInit2();
            pool.pool();
        }
    }
    public virtual bool looksStraight { 
        get 
        { 
            return _looksStraight; 
        } 
        set 
        {
            // Mirrors the burst: turns it 180 degrees around y and negates the local z of each
            // direct child. Setting the current value again does nothing.
            if (value != _looksStraight)
            {
                _looksStraight = value;
                Transform t = transform;
                Vector3 rot = t.localRotation.eulerAngles;
                rot.y += 180;
                t.localRotation = Quaternion.Euler(rot);
                foreach (Transform c in t)
                {
                    Vector3 pos = c.localPosition;
                    pos.z *= -1;
                    c.localPosition = pos;
                }
            }
        } 
    }
	void OnDestroy()
	{
        if (pool.preloaded)
        {
            Master.caller.CancelListen("endGameplay", onEndGameplayRetrieve);
        }
	}
}
/// <summary>
/// Holds one particle's local position, rotation and scale, captured in init and applied by
/// similiInit2.
/// </summary>
public class ParticlesListItem
{
        public Vector3 position;
        public Quaternion rotation;
        public Transform transform;
        public Vector3 scale;
        public ParticlesListItem(Transform transform, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            this.transform = transform;
            this.position = position;
            this.rotation = rotation;
            this.scale = scale;
        }
}
