/*
 * Base for pooled effects that stick to a transform: init2 keeps the current offset and has the
 * Puppet run followUpdate each frame, and finishEffect detaches and pools the object.
 */
using UnityEngine;

[RequireComponent(typeof(Puppet))]
[RequireComponent(typeof(Pooled))]
public class FollowingEffect : MonoBehaviour
{
    [System.NonSerialized]
    public Transform toFollow;
    protected Puppet pup;
    Vector3 offset;

    public virtual void init2(Transform follow, float value)
    {
        toFollow = follow;
        // An effect at (0, 80, 0) with its target at the origin stays 80 above the target.
        offset = transform.position - follow.position;
        pup = GetComponent<Puppet>();
        pup.SetUpdate(followUpdate, "follow", 0, true);
    }

    void followUpdate()
    {
        if (toFollow)
        {
            transform.position = toFollow.position + offset;
        }
    }

    public void finishEffect()
    {
        toFollow = null;
        GetComponent<Pooled>().pool();
    }
}
