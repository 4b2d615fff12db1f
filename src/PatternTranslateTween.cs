/*
 * Loops the local position forever, starting at position2: it tweens to position1 over time1 with
 * ease1, then back over time2 with ease2. Both targets take the current z, so only x and y move.
 * The sequence is built in Awake, plays while the component is enabled and pauses when disabled.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

//do not use for resolution independent UI
public class PatternTranslateTween : MonoBehaviour {

	[SerializeField]
	Vector3 position1;
	[SerializeField]
	float time1;
	[SerializeField]
	EaseType ease1;
	[SerializeField]
	Vector3 position2;
	[SerializeField]
	float time2;
	[SerializeField]
	EaseType ease2;
	Sequence seq;
	
	[SerializeField]
	bool testing;
	void Awake()
	{
		Vector3 pos = transform.localPosition;
		// Setting the z of both targets before the tweens are built keeps the object at its own
		// depth.
		position2.z = position1.z = pos.z;
		transform.localPosition = position2;
		seq = new Sequence(new SequenceParms().Loops(-1));
		seq.Append(HOTween.To(transform, time1, new TweenParms().Ease(ease1).
		           Prop("localPosition", position1)));
		seq.Append(HOTween.To(transform, time2, new TweenParms().Ease(ease2).
		                      Prop("localPosition", position2)));
	}
	
	void OnEnable()
	{
		seq.Play();
	}
	
	void OnDisable()
	{
		seq.Pause();
	}
}
