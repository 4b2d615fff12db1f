/*
 * Holds animations and registers the last awoken instance as inst; findAnimation returns the first
 * animation with the given name, or null if none matches.
 */
using UnityEngine;

public class CameoList : MonoBehaviour
{
    public static CameoList inst;
    public tk2dSpriteAnimation[] animations;

    void Awake()
    {
        inst = this;
    }

    public tk2dSpriteAnimation findAnimation(string name)
    {
        foreach (tk2dSpriteAnimation animation in animations)
        {
            if (animation.name == name)
            {
                return animation;
            }
        }
        return null;
    }
}
