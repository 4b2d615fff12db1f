/*
 * Turns points into coins, one per 100, fired over a span of frames. overTime schedules each shot
 * on the Puppet taken in Awake. shootCoinTo tweens a pooled coin from here to the character and
 * then calls its Pooled pool method. ShootOverTime pairs every coin with a shootCoin message at
 * the same moment.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CoinsDistributor : MonoBehaviour
{
    protected Puppet pup;

    public virtual void Awake()
    {
        pup = GetComponent<Puppet>();
    }

    public void distributeOverTime(int points, int delay, int frames, MainChar to)
    {
        overTime(points, delay, frames, delegate
        {
            shootCoinTo(to);
        });
    }

    public void ShootOverTime(int points, int delay, int frames, MainChar to)
    {
        distributeOverTime(points, delay, frames, to);
        overTime(points, delay, frames, delegate
        {
            SendMessage("shootCoin", SendMessageOptions.DontRequireReceiver);
        });
    }

    void overTime(int points, int delay, int frames, Action shoot)
    {
        int coins = points / 100;
        for (int i = 0; i < coins; i++)
        {
            // Waits use integer maths: with delay 10, frames 60 and 500 points, coins leave after
            // 10, 22, 34, 46 and 58 frames.
            pup.WaitToDo(shoot, delay + frames * i / coins);
        }
    }

    void shootCoinTo(MainChar to)
    {
        GameObject coin = Pooled.instantiate("coin");
        coin.transform.position = transform.position;
        HOTween.To(coin.transform, 0.5f, new TweenParms().Prop("position", to.transform.position).
            Ease(EaseType.EaseInQuad).OnComplete(coin.GetComponent<Pooled>().pool));
    }
}
