/*
 * Plays named events at set frames: while playing, each Update calls the events listed for the
 * current frame and advances; at length it stops and calls timelineStop.
 */
using UnityEngine;

public class Timeline : MonoBehaviour
{
    public int length;
    public string[] eventNames = new string[0];
    public int[] eventFrames = new int[0];
    [System.NonSerialized]
    public Caller caller = new Caller();
    int current;
    bool playing;

    public void Play(int frame)
    {
        current = frame;
        Play();
    }

    public void Play()
    {
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        int frame = current++;
        for (int i = 0; i < eventFrames.Length; i++)
        {
            if (eventFrames[i] == frame)
            {
                caller.Call(eventNames[i]);
            }
        }
        // Rechecked because a listener may have called Stop, in which case timelineStop is not
        // called; Play(0) with length 3 fires frames 0 to 2 and stops after frame 2.
        if (playing && current >= length)
        {
            playing = false;
            caller.Call("timelineStop");
        }
    }
}
