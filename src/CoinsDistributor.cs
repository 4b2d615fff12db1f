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
        int coins = points / 100;
        for (int i = 0; i < coins; i++)
        {
            pup.WaitToDo(delegate
            {
                shootCoin(to);
            }, delay + frames * i / coins);
        }
    }

    public void ShootOverTime(int points, int delay, int frames, MainChar to)
    {
        distributeOverTime(points, delay, frames, to);
    }

    void shootCoin(MainChar to)
    {
        GameObject coin = Pooled.instantiate("coin");
        coin.transform.position = transform.position;
        HOTween.To(coin.transform, 0.5f, new TweenParms().Prop("position", to.transform.position).
            Ease(EaseType.EaseInQuad).OnComplete(coin.GetComponent<Pooled>().pool));
    }
}
