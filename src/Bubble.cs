/*
 * Drives one bubble that drifts across the screen and, once tapped, drops to the bottom and
 * becomes a random bonus or malus. randomStart picks a look and a wobble size, then startFrom
 * starts a TweenPosition whose finish callbacks chain nextStep calls into a zigzag until the
 * bubble passes the far edge. A tap redirects the chain to animateRandom and repeated fall drops.
 * When Update sees y at or below 0 it rolls bonusId, and grow fades the bubble out before
 * killmeplz applies that effect through GameCamera and destroys it.
 */
using UnityEngine;
using System.Collections;

public class Bubble : MonoBehaviour {
	public enum startPoints
	{
		Gauche,
		Droite
	}
	public UISprite sprite;
	/// <summary>
	/// Stays -1 unless Update rolled a value, so a bubble that leaves the screen untapped triggers
	/// nothing in killmeplz.
	/// </summary>
	private int bonusId = -1;
	private startPoints start;
	private int baseY;

	private int ydiff;
	private int modX;
	private int modY;

	private bool touched;

	void Update () {
		// The enabled check makes this block run once, because the block disables the tween
		// itself.
		if(transform.localPosition.y <= 0 && GetComponent<TweenPosition>().enabled){
			GetComponent<TweenPosition>().enabled = false;
			System.Random r = new System.Random();
			// Ids 0 to 4 show a bonus sprite and 5 to 9 a malus icon; killmeplz maps the same ids
			// to GameCamera calls.
			bonusId = r.Next(10);
			switch(bonusId)
			{
			case 0:
				sprite.spriteName = "Btn_Bonus1_Off";
				break;
			case 1:
				sprite.spriteName = "Btn_Bonus2_Off";
				break;
			case 2:
				sprite.spriteName = "Btn_Bonus3_Off";
				break;
			case 3:
				sprite.spriteName = "Btn_Bonus4_Off";
				break;
			case 4:
				sprite.spriteName = "Btn_Bonus5_Off";
				break;
			case 5:
				sprite.spriteName = "Icon_Malus1";
				break;
			case 6:
				sprite.spriteName = "Icon_Malus2";
				break;
			case 7:
				sprite.spriteName = "Icon_Malus3";
				break;
			case 8:
				sprite.spriteName = "Icon_Malus4";
				break;
			case 9:
				sprite.spriteName = "Icon_Malus5";
				break;
			}
			Values.updateBubblePopped();
			sprite.GetComponent<UISpriteAnimation>().enabled = false;
			StartCoroutine(grow());
		}
	}

	/// <summary>
	/// Must run before startFrom, which reads baseY and ydiff. Collider and sprite get the same
	/// size, so the tappable area matches the picture.
	/// </summary>
	public void randomStart()
	{
		System.Random r = new System.Random();
		switch(r.Next(4))
		{
		case 0:
			sprite.spriteName = "Bubble01";
			GetComponent<BoxCollider> ().size = new Vector3 (72, 68, GetComponent<BoxCollider>().size.z);
			sprite.transform.localScale = new Vector3 (72, 68, transform.localScale.z);
			transform.localPosition = new Vector3(transform.localPosition.x,260, transform.localPosition.z);
			baseY = 260;
			ydiff = 20;
			break;
		case 1:
			sprite.spriteName = "Bubble02";
			GetComponent<BoxCollider> ().size = new Vector3 (105, 75, GetComponent<BoxCollider>().size.z);
			sprite.transform.localScale = new Vector3 (105, 75, transform.localScale.z);
			baseY = 250;
			ydiff = 20;
			break;
		case 2:
			sprite.spriteName = "Bubble03";
			GetComponent<BoxCollider> ().size = new Vector3 (88, 62, GetComponent<BoxCollider>().size.z);
			sprite.transform.localScale = new Vector3 (88, 62, transform.localScale.z);
			baseY = 255;
			ydiff = 25;
			break;
		case 3:
			sprite.spriteName = "Bubble04";
			GetComponent<BoxCollider> ().size = new Vector3 (95, 54, GetComponent<BoxCollider>().size.z);
			sprite.transform.localScale = new Vector3 (95, 54, transform.localScale.z);
			baseY = 255;
			ydiff = 30;
			break;
		}
		if (r.Next (2) == 0) {
			startFrom (startPoints.Gauche);
			sprite.transform.localRotation= new Quaternion(0,180,0,0);
		}
		else {
			startFrom (startPoints.Droite);
			sprite.transform.localRotation= new Quaternion(0,0,0,0);
		}
	}

	/// <summary>
	/// From the left, modY is the full ydiff; from the right, it is ydiff/2 plus 0 to ydiff/2 - 1,
	/// so ydiff 25 gives 12 to 23. modX moves the bubble 100 to 149 units toward the far side on
	/// each step.
	/// </summary>
	public void startFrom(startPoints s)
	{
		System.Random r = new System.Random();
		start = s;
		if (s == startPoints.Gauche) {
			transform.localPosition = new Vector3(-350, baseY, -5);
			modX = 100 + r.Next(50);
			modY = ydiff;
		}
		else if (s == startPoints.Droite) {
			transform.localPosition = new Vector3(350, baseY, -5);
			modX = -100 -r.Next(50);
			modY =ydiff / 2 + r.Next(ydiff / 2);
		}
		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (transform.localPosition.x + modX, transform.localPosition.y + modY);
		tp.duration = 2;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "nextStep";
		tp.Reset();
		tp.enabled = true;
		// After the first rise of m, each later step spans 2m, so the bubble swings between baseY
		// + m and baseY - m.
		modY *= 2;
	}
	
	void nextStep()
	{
		modY *= -1;
		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (transform.localPosition.x + modX, transform.localPosition.y + modY, -5);
		tp.duration = 2;
		tp.eventReceiver = gameObject;
		// For example, from the left with modX 100, startFrom aims at -250 and this method then
		// aims at -150, -50, 50, 150, 250 and 350. Only the 350 target meets this test, so that
		// last tween ends in killmeplz.
		if ((start == startPoints.Gauche && tp.to.x >= 350) || (start == startPoints.Droite && tp.to.x <= - 350))
		{
			tp.callWhenFinished = "killmeplz";
		}
		else
		{
			tp.callWhenFinished = "nextStep";
		}
		tp.Reset();
		tp.enabled = true;
	}
	
	/// <summary>
	/// The new callback replaces nextStep and ends the zigzag; eventReceiver still holds the
	/// gameObject set by startFrom.
	/// </summary>
	private void animateRandom()
	{
		SoundManager.Instance.playSound (SoundType.randomSound, 0);
		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);
		tp.duration = 1;
		tp.callWhenFinished = "fall";
		tp.Reset();
		tp.enabled = true;
		
		UISpriteAnimation uSa = sprite.GetComponent<UISpriteAnimation>();
		uSa.framesPerSecond = 20;
		uSa.Reset();
		uSa.enabled = true;
	}
	
	/// <summary>
	/// callWhenFinished still holds fall, so each finished 28-unit drop calls fall again and slows
	/// the animation by 2 frames per second. Starting from y = 255, the tenth drop passes 0, and
	/// Update stops the loop there.
	/// </summary>
	void fall()
	{
		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (0, transform.localPosition.y - 28, transform.localPosition.z);
		tp.duration = 0.15f;
		tp.Reset();
		tp.enabled = true;
		
		UISpriteAnimation uSa = sprite.GetComponent<UISpriteAnimation>();
		uSa.framesPerSecond -= 2;
	}
	
	IEnumerator grow()
	{
		// Holds the revealed icon for one second, then doubles its scale while alpha goes from 1
		// to 0 over 0.3 s.
		yield return new WaitForSeconds(1.0f);
		TweenScale ts = sprite.GetComponent<TweenScale>();
		ts.from = sprite.transform.localScale;
		ts.to = new Vector3(sprite.transform.localScale.x * 2, sprite.transform.localScale.y * 2, sprite.transform.localScale.z * 2);
		ts.duration = 0.3f;
		ts.Reset();
		ts.enabled = true;
		
		TweenAlpha ta = sprite.GetComponent<TweenAlpha>();
		ta.from = 1f;
		ta.to = 0f;
		ta.duration = 0.3f;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "killmeplz";
		ta.Reset();
		ta.enabled = true;
	}
	
	void killmeplz()
	{
		// Also reached from nextStep at the far edge, where bonusId is still -1.
		if (bonusId != -1) {
			switch (bonusId) {
			case 0:
				Camera.main.GetComponent<GameCamera>().LettreMagique(true);
				break;
			case 1:
				Camera.main.GetComponent<GameCamera>().Apparition(true);
				break;
			case 2:
				Camera.main.GetComponent<GameCamera>().Finnish(true);
				break;
			case 3:
				Camera.main.GetComponent<GameCamera>().Vanish(true);
				break;
			case 4:
				Camera.main.GetComponent<GameCamera>().Vision(true);
				break;
			case 5:
				Camera.main.GetComponent<GameCamera>().Memory();
				break;
			case 6:
				Camera.main.GetComponent<GameCamera>().complication(false);
				break;
			case 7:
				Camera.main.GetComponent<GameCamera>().ShowTimeAttack();
				break;
			case 8:
				Camera.main.GetComponent<GameCamera>().reverse();
				break;
			case 9:
				Camera.main.GetComponent<GameCamera>().Voleur();
				break;
			default:	
				break;
			}
		}
		Destroy(gameObject);
	}

	void OnPress(bool isDown)
	{
		// touched keeps a second press from restarting the fall.
		if (isDown && !touched) {
			touched = true;
			SoundManager.Instance.playSound(SoundType.popBubble);
			animateRandom();
		}
	}
}
