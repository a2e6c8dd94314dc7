/*
 * Controls one letter key, used either as a grid cell or as an on-screen keyboard key;
 * isOnKeyboard decides which behaviour each setter and OnPress apply. The setters change the
 * background sprite, letter text and colour to show states such as tried, placed, almost, removed
 * or already found, and set the matching flags. OnPress swaps the background sprite between its
 * Off and On forms and records presses in pressed for keyboard keys or pressedDefine for grid
 * cells.
 */
using System;
using UnityEngine;

public class KeyScript : MonoBehaviour
{
    public UISprite background;
    public UISprite icon;
    public UILabel letterLabel;
    
    
	public bool isBack = false;
    public bool isOnKeyboard=false;

    public bool pressed = false;
    public bool found;
    public bool almost;
    public bool removed;
    /// <summary>
    /// Only grid cells with this set report presses through pressedDefine.
    /// </summary>
    public bool canDefine;
    public bool pressedDefine;

    Color TryLetterColor = new Color(0,0,0);// noir
    Color PlacedColor = new Color(0,150/255.0f,0);// vert
    Color AlmostColor = new Color(1,87/255.0f,0); // orange
    Color AlreadyFoundColor = new Color(0, 0, 0, 127/255.0f);// noir.5f
    Color RemovedColor = new Color(1,0,0); // rouge

    public void setKeyboardLetter(string _str,System.Random r)
    {
        

		isOnKeyboard=true;
		background.gameObject.SetActiveRecursively(true);
		icon.gameObject.SetActive(false);		
		
		// Next(4) returns 0 to 3, choosing one of four keyboard backgrounds; every name ends in
		// Off so OnPress can switch it.
		int rand = r.Next(4);
		switch (rand){
			case 0 :
				background.spriteName = "Btn_Keyboard1_Off";
				break;
			case 1 :
				background.spriteName = "Btn_Keyboard2_Off";
				break;
			case 2 :
				background.spriteName = "Btn_Keyboard3_Off";
				break;
			case 3 :
				background.spriteName = "Btn_Keyboard4_Off";
				break;	
		}
		
		

        letterLabel.text = _str;
        letterLabel.color = new Color(0, 0, 0);

    }

    /// <summary>
    /// Resets found and almost for reuse but leaves removed and the sprite unchanged.
    /// </summary>
    public void setKeyboardLetterAfterMemory(string _str)
    {
        found = false;
        almost = false;
		isOnKeyboard=true;
        background.gameObject.SetActiveRecursively(true);
        letterLabel.text = _str;
        letterLabel.color = new Color(0, 0, 0);
    }

    public void setLetter(string _str)
    {
		isOnKeyboard = false;
        background.gameObject.SetActiveRecursively(true);
        background.spriteName = "Grid_03";
        letterLabel.gameObject.SetActiveRecursively(true);
        letterLabel.text = _str;

        letterLabel.color = TryLetterColor;

        // The label bounces in from almost zero scale to full size each time a letter is placed.
        TweenScale t = letterLabel.GetComponent<TweenScale>();
        
        t.from = new Vector3(.001f, .001f, 1);
        t.to = new Vector3(1, 1, 1);
        t.method = UITweener.Method.BounceIn;
        t.Reset();
        t.enabled = true;

    }

    public void changeText(string _str)
    {
        letterLabel.text = _str;
    }

    public string getLetter()
    {
        return letterLabel.text;
    }

    public void setInvisible()
    {
        // Sets the collider's isTrigger to false. Grid cells keep an empty-cell background, while
        // keyboard keys lose their background entirely.
        GetComponent<BoxCollider>().isTrigger = false;
        if (!isOnKeyboard)
        {
            background.spriteName = "Grid_02";
        }
        else
        {
            background.gameObject.SetActiveRecursively(false);
        }
        letterLabel.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// 2 and 3 get numbered icons; any other count gets the plain multi-key icon.
    /// </summary>
    public void setDoubleLetter(int nb)
    {
        if (nb == 2)
        {
            icon.spriteName = "Keyboard_MultiKey2";
        }
        else if (nb == 3)
        {
            icon.spriteName = "Keyboard_MultiKey3";
        }
        else
        {
            icon.spriteName = "Keyboard_MultiKey";
        }
        icon.gameObject.SetActive(true);        

    }

    public void setBackButton()
    {
        icon.gameObject.SetActive(false);
        isOnKeyboard = true;
        // Dansk and Russian keep the key's size and background position and use a different
        // back-key sprite; other languages widen the key to 92 by 49 and nudge the background.
        if(Values.langueSelected!=Values.allLangues.Dansk && Values.langueSelected!=Values.allLangues.Russian)
	this.transform.localScale = new Vector3(92,49,1);
        background.gameObject.SetActiveRecursively(true);
        if(Values.langueSelected!=Values.allLangues.Dansk && Values.langueSelected!=Values.allLangues.Russian)
       		background.transform.localPosition = new Vector3(0.5f, -0.45f, background.transform.localPosition.z);
            
        
        background.spriteName = "Btn_Keyboard5_Off";
        if(Values.langueSelected==Values.allLangues.Dansk || Values.langueSelected==Values.allLangues.Russian){
		background.spriteName = "Btn_Keyboard6_Off";
	}
            
        letterLabel.text = "";
        isBack = true;
    }

    public void setPlaced()
    {
        // Clears almost so a placed letter shows only as placed; keyboard keys also get their
        // background shown again.
        almost = false;
        found = true;
        if (isOnKeyboard)
        {
            background.gameObject.SetActiveRecursively(true);
            letterLabel.color = PlacedColor;
        }
        else
        {
            letterLabel.color = PlacedColor;
        }
    }

    public void setAlmost()
    {
        // Leaves found unchanged, only adding the almost state and colour.
        almost = true;
        if (isOnKeyboard)
        {
            background.gameObject.SetActiveRecursively(true);
            letterLabel.color = AlmostColor;
        }
        else
        {
            letterLabel.color = AlmostColor;
        }
    }

    public void setRemoved()
    {
        // A hidden label is brought back with an underscore so the red removed colour has
        // something to show.
        if (!letterLabel.gameObject.active)
        {
            letterLabel.gameObject.SetActiveRecursively(true);
            letterLabel.text = "_";
        }

        if (!isOnKeyboard)
        {
            background.spriteName = "Grid_03";
        }
        letterLabel.color = RemovedColor;
        removed = true;
    }

    public void setMemory()
    {
        background.gameObject.SetActiveRecursively(true);
        // Marks the key removed and shows its background without changing the label.
        removed = true;
    }

    public void setStolen()
    {
        letterLabel.text = "_";
        letterLabel.color = TryLetterColor;
    }

    public void setLetterFound(string str)
    {
        letterLabel.gameObject.SetActiveRecursively(true);
        found = true;

        letterLabel.text = str;
        // Already-found letters are drawn in half-transparent black, unlike placed letters in
        // green.
        letterLabel.color = AlreadyFoundColor;
    }


    void OnPress(bool isDown)
    {
        // Only keyboard keys whose sprite ends in Off switch on press. For example,
        // Btn_Keyboard2_Off drops its last three characters and gains On, giving Btn_Keyboard2_On;
        // the release branch reverses this.
        if (isDown && isOnKeyboard && background.spriteName.EndsWith("Off"))
        {
            string str = background.spriteName.Substring(0, background.spriteName.Length - 3);
            str += "On";
            background.spriteName = str;
        }
        if (!isDown && isOnKeyboard  && background.spriteName.EndsWith("On"))
        {
            string str = background.spriteName.Substring(0, background.spriteName.Length - 2);
            str += "Off";
            background.spriteName = str;
        }
        // Keyboard keys mirror every press and release in pressed. Grid cells set pressedDefine
        // only on a press when canDefine is set, and any release clears it.
        if (isOnKeyboard)
        {
            pressed = isDown;
        }
        else
        {
            if (canDefine && isDown)
            {
                pressedDefine = true;
            }
            else if (!isDown)
            {
                pressedDefine = false;
            }
        }
    }

   
}
