/*
 * Gives each child added here its own local z depth. Depths go up in steps of 0.1, and depths
 * freed by removeChild are reused first, oldest first. For example, adding A, B and C gives about
 * 0.1, 0.2 and 0.3; removing B and then adding D gives D about 0.2. The offset moves the child but
 * is not part of the recorded depth.
 */
using System.Collections.Generic;
using UnityEngine;
public class OrdereredLayer : MonoBehaviour
{
    float lastDepth;
    List<float> slots = new List<float>();
    Dictionary<Transform, float> dict = new Dictionary<Transform, float>();
    void Awake()
    {

    }
    void Start()
    {
    }
    public void addChild(Transform child, float offSet = 0)
    {
        if (dict.ContainsKey(child)) return;
        child.parent = transform;
        Vector3 pos = child.localPosition;
        pos.z = getDepth();
        dict.Add(child, pos.z);
        pos.z += offSet;
        child.localPosition = pos;
    }
    float getDepth()
    {
        if (slots.Count > 0)
        {
            float result = slots[0];
            slots.RemoveAt(0);
            return result;
        }
        else
        {
            lastDepth += 0.1f;
            return lastDepth;
        }
    }
    public void removeChild(Transform child)
    {
        if (!dict.ContainsKey(child)) return;
        // removeChild only frees the depth: the child stays parented here, at the same position.
        float pos = dict[child];
        dict.Remove(child);
        slots.Add(pos);
    }
}
