/*
 * Loops the scale forever: it starts at scale2, goes to scale1 using time1 and ease1, then back
 * using time2 and ease2. When alone is set, it plays at once. Otherwise it follows the show and
 * hide events of the parent returned by UI.getParent. disable pauses the loop and makes later play
 * and stop calls do nothing.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class PatternScalePattern : MonoBehaviour {

	[SerializeField]
	float time1;
	[SerializeField]
	EaseType ease1;
	[SerializeField]
	float time2;
	[SerializeField]
	EaseType ease2;
	[SerializeField]
	Vector3 scale1 = Vector3.one;
	[SerializeField]
	Vector3 scale2 = Vector3.one;
	Sequence seq;
	
	[SerializeField]
	bool alone;
	bool enabld = true;
	void Start()
	{
		transform.localScale = scale2;
		seq = new Sequence(new SequenceParms().Loops(-1));
		TweenParms parms1 = new TweenParms();
		parms1.Ease(ease1);
		parms1.Prop("localScale", scale1);
		seq.Append(HOTween.To(transform, time1, parms1));
		seq.Append(HOTween.To(transform, time2, new TweenParms().Ease(ease2).
		                      Prop("localScale", scale2)));
		if(alone){
			play();
		}else{
			// The listeners are added in Start, so only show and hide events raised after Start
			// are followed.
			UI.getParent(gameObject).caller.Listen("show", play);
			UI.getParent(gameObject).caller.Listen("hide", stop);
		}
	}

	public void play()
	{
		if(enabld){
			seq.Play();
		}
	}

	public void stop()
	{
		if(enabld){
			seq.Pause();
		}
	}
	
	public void disable()
	{
		enabld = false;
		seq.Pause();
	}
}
