// Stand-in for ClockStone's Audio Toolkit: there is no sound device here, so each sound played is an
// AudioObject kept in AudioController.played, which a test or the example reads instead of hearing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController
{
    public static readonly List<AudioObject> played = new List<AudioObject>();

    public static AudioObject Play(string audioID)
    {
        GameObject go = new GameObject(audioID);
        AudioObject audioObject = go.AddComponent<AudioObject>();
        played.Add(audioObject);
        UnityEngine.Object.Destroy(go);
        return audioObject;
    }

    public static AudioObject PlayWithController(string audioID, int userId)
    {
        return Play(audioID);
    }
}

[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
    public static float TransformPitch(float semitones)
    {
        return MathF.Pow(2, semitones / 12);
    }
}
