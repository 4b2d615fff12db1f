/*
 * Makes a sprite blink by swapping its sprite id between its original frame and the frame named by
 * flashStance. The swapping runs on a Puppet update registered under a name that is unique to each
 * instance. On its first call, Blink caches the sprite, both ids, the original local z and the
 * Puppet. Later calls reuse those cached values. With changeZ, updateZ is used instead of update:
 * it also moves the sprite one unit toward lower z and applies the opacity while on the flash
 * frame. destroy puts back the original frame and z, then unregisters.
 */
using UnityEngine;

public class BlinkingFlashBaked : MonoBehaviour
{
	tk2dBaseSprite sprite;
	public Puppet externalPuppet{
		set{
			puppet = value;
		}
	}

	Puppet puppet;

	int remainingTime, timeForSwitch, curTimeForSwitch,origId, flashId;
	bool up;
	public string flashStance;
	float origZ;

	static int ids = 0;
	
	bool changeZ;
	[System.NonSerialized]
	public bool blinking = false;

	int id;

	string myUpdate;
	float opacity;

	void Awake()
	{
		// Each instance takes a number from the static counter, so the update names registered by
		// different instances never match.
		id = ids++;
		myUpdate = "BlinkingFlash" + id; 
	}

	public void Blink(
		int time = 30,
		int frequency = 2, 
		bool changeZ = false,
		float opacity = 1)
	{
		blinking = true;

		if(sprite == null){
			origZ = transform.localPosition.z;
			sprite = GetComponent<tk2dBaseSprite>();
			flashId = sprite.GetSpriteIdByName(flashStance);
			origId = sprite.spriteId;
			if (puppet == null)
			{
				puppet = GetComponent<Puppet>();
			}
		}
		remainingTime = time;
		timeForSwitch = curTimeForSwitch = frequency;
		if(changeZ){
			// changeZ registers under the same name as update, so a later Blink replaces whichever
			// update is running.
			puppet.SetUpdate(updateZ, myUpdate, 0, true);
		}else{
			puppet.SetUpdate(update, myUpdate, 0, true);
		}
		
		this.opacity = opacity;
		this.changeZ = changeZ;
	}
	
	void updateZ()
	{
		// Timing works as in update: there is one flip every frequency ticks until time ticks have
		// passed.
		if(--remainingTime <= 0)
		{
			destroy();
		}else{
			if (--curTimeForSwitch <= 0)
			{
				curTimeForSwitch = timeForSwitch;
				up = !up;
				Vector3 pos = transform.localPosition;
				if (up)
				{
					sprite.spriteId = flashId;
				    sprite.color = new Color(1, 1, 1, opacity);
					pos.z = origZ - 1;
					
				}
				else
				{
					sprite.spriteId = origId;
					pos.z = origZ;
				}
				transform.localPosition = pos;
			}
		}
	}
    
	void update()
	{
		if(--remainingTime <= 0)
		{
			destroy();
		}else{
			if (--curTimeForSwitch <= 0)
			{
				curTimeForSwitch = timeForSwitch;
				up = !up;
				if (up)
				{
					sprite.spriteId = flashId;
				}
				else
				{
					sprite.spriteId = origId;
				}
			}
		}
	}
	public void destroy()
	{
		blinking = false;
		if (changeZ)
		{
			Vector3 pos = transform.localPosition;
			pos.z = origZ;
			transform.localPosition = pos;
		}
		if (sprite){
			sprite.spriteId = origId;
		}
		puppet.SetUpdate(null, myUpdate, 0, true);
	}
	
}
