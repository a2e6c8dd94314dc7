/*
 * Shows a text popup with a background sized to the label, rescaled for Japanese and Thai. Callers
 * set text with setMessage or setMessageScore, then call show, show(duration) or showInfinite; the
 * timed variants start a coroutine that destroys the whole object, so it cannot be shown again.
 */
using UnityEngine;
using System.Collections;

public class PopupMessage : MonoBehaviour {

	public UILabel label;
	public UISprite sprite;

	public int japResize = 70;
	public int thResize = 125;

	public float timer = 3.0f;

	void Start()
	{
		if (TextManager_NotCollection.GetLang() == "ja")
		{
			// japResize and thResize are percentages: 70 scales the label's x and y to 0.7 times,
			// leaving z.
			label.transform.localScale = new Vector3(label.transform.localScale.x * (japResize/100.0f), label.transform.localScale.y * (japResize/100.0f), label.transform.localScale.z);
		}

		if (TextManager_NotCollection.GetLang() == "th")
		{
			label.transform.localScale = new Vector3(label.transform.localScale.x * (thResize/100.0f), label.transform.localScale.y * (thResize/100.0f), label.transform.localScale.z);
		}
	}

	public void setMessage(string str)
	{
		label.text = str;

		// Height is relative size times scale; the background adds 100 units of padding to it, at
		// a fixed width of 480.
		Vector2 size = new Vector2(label.relativeSize.x * label.transform.localScale.x, label.relativeSize.y * label.transform.localScale.y);

		label.transform.localPosition = new Vector3(label.transform.localPosition.x, 10, label.transform.localPosition.z);
		sprite.transform.localScale = new Vector3(480, size.y + 100, 1);
	}

	public void setMessageScore(string str)
	{
		label.text = str;

		// Also moves the whole popup to y 220 and z -300, with a narrower 450 background.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 220, -300.0f);
	
		Vector2 size = new Vector2(label.relativeSize.x * label.transform.localScale.x, label.relativeSize.y * label.transform.localScale.y);

		label.transform.localPosition = new Vector3(label.transform.localPosition.x, 10, label.transform.localPosition.z);
		sprite.transform.localScale = new Vector3(450, size.y + 100, 1);
	}

	public void show()
	{
		gameObject.SetActiveRecursively(true);

		StartCoroutine(hide(timer));
	}

	/// <summary>
	/// Schedules no hide, so the popup stays until something else removes it.
	/// </summary>
	public void showInfinite()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void setVisionSize()
	{
		label.transform.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, -51.0f);
		sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, 10, -50.0f);
		sprite.transform.localScale = new Vector3(300, 300, sprite.transform.localScale.z);
	}

	public void setTimer(float _timer)
	{
		timer = _timer;
	}

	public void show(float duration)
	{
		gameObject.SetActiveRecursively(true);
		
		StartCoroutine(hide(duration));
	}

	IEnumerator hide(float seconds)
	{	
		yield return new WaitForSeconds(seconds);

		Destroy(gameObject);
	}

	public void setgood()
	{
		sprite.spriteName = "Popup_Good";
	}

	public void setbad()
	{
		sprite.spriteName = "Popup_Bad";
	}
}
