/*
 * Loops a z rotation forever. It starts at rotation2, tweens to rotation1 over time1 with ease1,
 * then back to rotation2 over time2 with ease2. The sequence is built in Awake. It plays while the
 * component is enabled and pauses when disabled, keeping its place instead of restarting.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class PatternRotationTween : MonoBehaviour {

	[SerializeField]
	float rotation1, time1;
	[SerializeField]
	EaseType ease1;
	[SerializeField]
	float rotation2, time2;
	[SerializeField]
	EaseType ease2;

	Sequence seq;

	[SerializeField]
	bool testing;
	void Awake()
	{
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation2));
		seq = new Sequence(new SequenceParms().Loops(-1));
		TweenParms parms1 = new TweenParms();
		parms1.Ease(ease1);
		parms1.Prop("localRotation", Quaternion.Euler(new Vector3(0, 0, rotation1)));
		seq.Append(HOTween.To(transform, time1, parms1));
		seq.Append(HOTween.To(transform, time2, new TweenParms().Ease(ease2).
		           Prop("localRotation", Quaternion.Euler(new Vector3(0, 0, rotation2)))));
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
