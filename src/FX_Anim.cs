/*
 * Replays a Timeline on similiInit and returns itself to the pool on timelineStop. init must run
 * first.
 */
using UnityEngine;

public class FX_Anim : MonoBehaviour, IPoolable {
	Timeline anim;
	Pooled pool;
	public void init () {
		anim = GetComponent<Timeline>();
		pool = GetComponent<Pooled>();
		
		anim.caller.Listen("timelineStop", onCompletePool);
	}
	void onCompletePool () {
		pool.pool();
	}
	public void similiInit() {
	    anim.Play(0);
	}
}
