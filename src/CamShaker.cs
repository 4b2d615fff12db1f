/*
 * Shakes its local position around a saved origin for a set number of frames; Awake registers it
 * as GameMaster.camShaker.
 */
using UnityEngine;

public class CamShaker : MonoBehaviour
{
    int remaining;
    float shakeX, shakeY;
    Vector3 origin;

    void Awake()
    {
        GameMaster.camShaker = this;
    }

    public void shock(int frames, float x, float y, int option1, float option2, int option3)
    {
        // The origin is saved only when no shake is running, so a new shock mid-shake keeps the
        // resting position; shock(3, ...) gives two shaken frames, then the reset.
        if (remaining <= 0)
        {
            origin = transform.localPosition;
        }
        remaining = frames;
        shakeX = x;
        shakeY = y;
    }

    void Update()
    {
        if (remaining <= 0)
        {
            return;
        }
        if (--remaining > 0)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-shakeX, shakeX), Random.Range(-shakeY, shakeY));
        }
        else
        {
            transform.localPosition = origin;
        }
    }
}
