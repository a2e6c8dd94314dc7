/*
 * Swaps the background sprite to a derived pressed name while held and, if computeLabel is set,
 * recolours the label.
 */
using UnityEngine;

public class MyButton : MonoBehaviour {

	public UISprite background;
	public UILabel   label;
	public bool computeLabel = false;

	private string off;
	private string on;
	
	private Color colorOff = new Color(40.0f/255.0f, 20.0f/255.0f, 0.0f/255.0f);
	private Color colorOn  = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
	
	void Start()
	{
		off = background.spriteName;

		// Drops the last three characters and appends On: BtnOff becomes BtnOn.
		on = off.Substring(0, off.Length - 3);
		on += "On";

		if (computeLabel && label != null)
			label.color = colorOff;
	}
	
	void OnPress(bool isDown)
	{
		if (isDown && background.spriteName == off)
		{
			background.spriteName = on;
			if (computeLabel && label != null)
			{
				// Remembers the label's current colour so release restores it.
				colorOff = label.color;
				label.color = colorOn;
			}
		}
		else if (isDown == false && background.spriteName == on)
		{
			background.spriteName = off;
			if (computeLabel && label != null)
				label.color = colorOff;
		}
	}


}
