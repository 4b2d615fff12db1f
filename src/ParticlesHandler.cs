/*
 * On Awake, adds the component named by behaviour to each direct child.
 */
using UnityEngine;

public class ParticlesHandler : MonoBehaviour
{

	public string behaviour;

	//normal particle behaviour adder
	void Awake()
	{
		int i = transform.childCount;
		while(i-- > 0){
			transform.GetChild(i).gameObject.AddComponent(behaviour);
		}
	}

	
	
}
