/*
 * Plays frame-by-frame animations on a UISprite: each UIAnim is a named list of UIFrameSprite
 * entries that set the sprite name, local scale and, when a BoxCollider exists, its size and
 * center. play picks an animation, shows its first entry and returns its length in ticks. Update
 * advances one tick every 1/mFPS seconds, moving to the next entry after the current one's
 * nbFrames ticks. At the end of the list it restarts, or stops after the requested passes and
 * sends functionName to the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class UIFrameSprite {
	public string sprite;
	/// <summary>
	/// Ticks this entry stays shown before the next; at 30 fps, 3 means 0.1 s.
	/// </summary>
	public int nbFrames;
	public Vector3 sizeCollider;
	public Vector3 centerCollider;
	public Vector3 scale;
	
	public UIFrameSprite() {}
}

[Serializable]
public class UIAnim {
	public string name;
	public List<UIFrameSprite> listFrameSprite=new List<UIFrameSprite>();
	
	public UIAnim() {}
}

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class UISpriteAnimation2 : MonoBehaviour
{
	// Animation framerate
	[SerializeField][HideInInspector] int mFPS = 30;
	/// <summary>
	/// Passes left to play; 0 loops forever. Set by play and counted down by Update.
	/// </summary>
	public int nbLoop;

	[SerializeField] public List<UIAnim> listAnim=new List<UIAnim>();

	UISprite        sprite;
	float           time;
	bool            isPlay=false;
	int animCurrent;
	int idFSCurrent;
	float timeAnimCurrent;
	/// <summary>
	/// Seconds per tick, 1/mFPS; 30 fps gives about 0.033 s.
	/// </summary>
	float rate;
	int nbFramesFS=0;
	int nbFramesAnim=0;

	GameObject target;
	string functionName;
	
	BoxCollider bc;

	public int framesPerSecond
	{
		get { return mFPS; }
		set
		{
			mFPS = value;
			rate = 1f/mFPS;
		}
	}
	
	public bool isPlaying
	{
		get { return isPlay; }
	}

	public void Start() {
		bc=GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Returns -1 when no animation has that exact name; the first match wins.
	/// </summary>
	public int play(string anim, int nb=1, GameObject t=null, string fct="")
	{
		for (int i = 0; i < listAnim.Count; i++)
		{
			if (listAnim[i].name == anim)
				return play(i, nb, t, fct);
		}

		return -1;

	}


	/// <summary>
	/// Expects at least one entry, since it applies entry 0 at once; bc comes from Start, so a call
	/// before Start leaves the collider unchanged. Returns the sum of nbFrames: entries of 2 and 3
	/// ticks give 5, about 0.17 s per pass at 30 fps.
	/// </summary>
	int play(int anim, int nb=1, GameObject t=null, string fct="")
	{
		if (anim >= listAnim.Count || anim<0 )
			return -1;

		target=t;
		functionName=fct;
		nbLoop=nb;
		time = 0f;
		animCurrent = anim;
		idFSCurrent = 0;
		nbFramesFS=0;
		nbFramesAnim=0;
		
		isPlay=true;
		rate = 1f/mFPS;

		if (sprite == null) sprite = GetComponent<UISprite>();
		sprite.spriteName=listAnim[animCurrent].listFrameSprite[idFSCurrent].sprite;
		transform.localScale = listAnim[animCurrent].listFrameSprite[idFSCurrent].scale;
		if (bc!=null)
		{
			bc.size=listAnim[animCurrent].listFrameSprite[idFSCurrent].sizeCollider;
			bc.center=listAnim[animCurrent].listFrameSprite[idFSCurrent].centerCollider;
		}

		int totalFrames=0;
		for (int i=0; i<listAnim[animCurrent].listFrameSprite.Count;i++)
			totalFrames+= listAnim[animCurrent].listFrameSprite[i].nbFrames;

		return totalFrames;

	}

	public void stop()
	{
		isPlay=false;
	}

	void Update ()
	{

		if (sprite == null) sprite = GetComponent<UISprite>();

		// rate is set from mFPS when an animation plays and when framesPerSecond is assigned.
		if (Application.isPlaying && isPlay && animCurrent>=0 && listAnim[animCurrent].listFrameSprite.Count > 0 && mFPS > 0f)
		{
			// Reached only in play mode, though the component also runs in the editor; the mFPS
			// check keeps rate finite.
			time += Time.deltaTime;

			// At most one tick per Update; subtracting rate keeps the leftover time, e.g. 0.05 s
			// elapsed at 0.033 s per tick leaves about 0.017 s toward the next.
			if (rate < time)
			{
				time = time-rate;
				
				nbFramesAnim++;

				nbFramesFS++;
				if (nbFramesFS>=listAnim[animCurrent].listFrameSprite[idFSCurrent].nbFrames)
				{
					nbFramesFS=0;

					idFSCurrent++;
					if (idFSCurrent>=listAnim[animCurrent].listFrameSprite.Count)
					{
						// With nb 2, the first pass ends with nbLoop 1 and restarts, and the
						// second ends with 0. Play then stops on the last entry and SendMessage
						// passes this GameObject to the target, with no error if it lacks the
						// method.
						if (nbLoop==0)//infinite
							reset();
						else
						{
							nbLoop--;
							if (nbLoop<=0)
							{
								isPlay=false;
								if (target!=null)
								{
									target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver );
								}
							}
							else
								reset();
						}

					}
					else
					{
						sprite.spriteName=listAnim[animCurrent].listFrameSprite[idFSCurrent].sprite;
						if (bc!=null)
						{
							bc.size=listAnim[animCurrent].listFrameSprite[idFSCurrent].sizeCollider;
							bc.center=listAnim[animCurrent].listFrameSprite[idFSCurrent].centerCollider;
						}

						transform.localScale = listAnim[animCurrent].listFrameSprite[idFSCurrent].scale;

					}

				}
				
			}
		}
	}
	
	/// <summary>
	/// Returns to the first entry and reapplies its sprite, collider and scale; relies on sprite
	/// already being fetched, as play and Update do.
	/// </summary>
	public void reset ()
	{
		idFSCurrent = 0;
		nbFramesFS=0;
		nbFramesAnim=0;
		time = 0f;
		sprite.spriteName=listAnim[animCurrent].listFrameSprite[idFSCurrent].sprite;
		if (bc!=null)
		{
			bc.size=listAnim[animCurrent].listFrameSprite[idFSCurrent].sizeCollider;
			bc.center=listAnim[animCurrent].listFrameSprite[idFSCurrent].centerCollider;
		}
		transform.localScale = listAnim[animCurrent].listFrameSprite[idFSCurrent].scale;
		
	}

	public int idAnim {
		get{
			return animCurrent;
		}
	}

	public int idFrame {
		get{
			return idFSCurrent;
		}
	}


}
