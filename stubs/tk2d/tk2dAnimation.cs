// Stand-in for 2D Toolkit's sprite animation: clips are lists of sprite names played at their fps,
// once or looping, on the sprite of the same object, which is set at Play and when the frame changes.
using System;
using UnityEngine;

public class tk2dSpriteAnimation : UnityEngine.Object
{
    public tk2dSpriteAnimationClip[] clips;

    internal tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return Array.Find(clips, clip => clip.name == name);
    }
}

public class tk2dSpriteAnimationClip
{
    public string name;
    /// <summary>
    /// 2D Toolkit's clip holds frame objects and a wrap mode with several cases; here a frame is
    /// only a sprite name, and once chooses between playing once and looping.
    /// </summary>
    public string[] frames;
    public float fps = 30;
    public bool once;

    internal bool show(tk2dBaseSprite sprite, float before, float time)
    {
        int frame = (int)(time * fps);
        if (once && frame >= frames.Length)
        {
            return true;
        }
        if (before < 0 || frame % frames.Length != (int)(before * fps) % frames.Length)
        {
            sprite.SetSprite(frames[frame % frames.Length]);
        }
        return false;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip playing;
    float time;

    public void Play(string name)
    {
        playing = Library.GetClipByName(name);
        time = 0;
        playing.show(GetComponent<tk2dBaseSprite>(), -1, time);
    }

    void Update()
    {
        if (playing != null && playing.show(GetComponent<tk2dBaseSprite>(), time, time += Time.deltaTime))
        {
            tk2dSpriteAnimationClip ended = playing;
            playing = null;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, ended);
            }
        }
    }
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    public AnimationCompleteDelegate animationCompleteDelegate;
    public tk2dSpriteAnimation anim;
    public int clipId;
    bool playing;
    float time;

    public void Play()
    {
        playing = true;
        time = 0;
        anim.clips[clipId].show(this, -1, time);
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (playing && anim.clips[clipId].show(this, time, time += Time.deltaTime))
        {
            playing = false;
            if (animationCompleteDelegate != null)
            {
                animationCompleteDelegate(this, clipId);
            }
        }
    }
}
