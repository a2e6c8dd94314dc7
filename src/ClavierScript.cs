/*
 * Builds and runs the on-screen keyboard: every child is a key carrying a KeyScript, and each
 * method finds keys by scanning the children for a letter. reset rebuilds the keys from
 * Values.getKeyboard() for the selected language. Update turns pressed flags into GameCamera
 * letter input, and the other methods change key states on request. StartMemory shows which
 * letters belong to a word for 2.5 seconds while onMemory blocks input, and stopMemory then
 * restores the states it recorded by child index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClavierScript : MonoBehaviour {
	/// <summary>
	/// True between StartMemory and stopMemory; Update ignores presses while it is set.
	/// </summary>
	bool onMemory;
	/// <summary>
	/// Child indices of keys that were found or almost when memory mode began. They are null until
	/// StartMemory first runs and only match the right keys while the children keep their order.
	/// </summary>
	List<int> allFound;
	List<int> allAlmost;
	public GameObject keyPrefab;
	
	/// <summary>
	/// Polls each key's pressed flag and clears it, so one press is handled once. A press on a "#"
	/// key returns at once, so presses on later keys wait until the next frame.
	/// </summary>
	void Update()
	{
		if(onMemory)
		{
			return;
		}
		for (int i = 0; i < transform.childCount; ++i)
		{
			if (transform.GetChild(i).GetComponent<KeyScript>().pressed)
			{
				transform.GetChild(i).GetComponent<KeyScript>().pressed = false;
				
				string str = transform.GetChild(i).GetComponent<KeyScript>().getLetter();
				if(str == "#")
					return;
				if(transform.GetChild(i).GetComponent<KeyScript>().isBack)
				{
					Camera.main.GetComponent<GameCamera>().removeLetter();
				}
				else
				{
					Camera.main.GetComponent<GameCamera>().AddLetter(transform.GetChild(i).GetComponent<KeyScript>().getLetter());
				}
			}
		}
	}
	
	public void reset()
	{
		// Russian uses 11 narrower keys per row and other languages use 10; key height is 46 in
		// both.
		int width = 46;
		int height = 46;
		if(Loader.words_lang == "ru")
		{
			GetComponent<UIGrid>().maxPerLine = 11;
			GetComponent<UIGrid>().cellWidth = 43;
			GetComponent<UIGrid>().cellHeight = 50;
			width  = 43;
		}
		else
		{
			GetComponent<UIGrid>().maxPerLine = 10;
			GetComponent<UIGrid>().cellWidth = 48;
			GetComponent<UIGrid>().cellHeight = 50;
			width = 46;
		}
		// The loop relies on each destroy taking the child out of the hierarchy at once; otherwise
		// childCount would never drop.
		while ((GetComponent<UIGrid>()).transform.childCount > 0)
		{
			NGUITools.Destroy(transform.GetChild (0).gameObject);
		}
		string[] keyboard = Values.getKeyboard ();
		// One generator is shared by every key built here and passed to setKeyboardLetter.
		System.Random r = new System.Random ();
		GameObject key;
		for(int i = 0; i < keyboard.Length; ++i)
		{
			// "#" marks a gap in the layout; Danish fills it with "Ø", other languages keep an
			// invisible placeholder key so rows stay aligned.
			if(keyboard[i] != "#")
			{
				key = NGUITools.AddChild(gameObject, keyPrefab);
				key.transform.localScale = new Vector3(width, height, 1);
				key.GetComponent<KeyScript>().setKeyboardLetter(keyboard[i], r);
			}
			else
			{
				if(Values.langueSelected == Values.allLangues.Dansk)
				{
					key = NGUITools.AddChild(gameObject, keyPrefab);
					key.transform.localScale = new Vector3(width, height, 1);
					key.GetComponent<KeyScript>().setKeyboardLetter("Ø", r);
				}
				else
				{
					key = NGUITools.AddChild(gameObject, keyPrefab);
					key.transform.localScale = new Vector3(width, height, 1);
					key.GetComponent<KeyScript>().setKeyboardLetter(keyboard[i], r);
					key.GetComponent<KeyScript>().setInvisible();
				}
			}
		}
		// Danish gets Å and Æ after the layout. Every layout then ends with the back key, so after
		// reset the back key is the last child.
		if(Values.langueSelected == Values.allLangues.Dansk)
		{
			key = NGUITools.AddChild(gameObject, keyPrefab);
			key.transform.localScale = new Vector3(width, height, 1);
			key.GetComponent<KeyScript>().setKeyboardLetter("Å", r);
			key = NGUITools.AddChild(gameObject, keyPrefab);
			key.transform.localScale = new Vector3(width, height, 1);
			key.GetComponent<KeyScript>().setKeyboardLetter("Æ", r);
		}
		key = NGUITools.AddChild(gameObject, keyPrefab);
		key.transform.localScale = new Vector3(width, height, 1);
		key.GetComponent<KeyScript>().setBackButton();
		GetComponent<UIGrid> ().repositionNow = true;
	}
	
	/// <summary>
	/// This method, setDouble and found act on the first key whose letter matches and then stop; a
	/// letter with no key is ignored.
	/// </summary>
	public void backToNormal(string str)
	{
		System.Random r = new System.Random ();
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str)
			{
				transform.GetChild(i).GetComponent<KeyScript>().setKeyboardLetter(str, r);
				return;
			}
		}
	}
	public void setDouble(string str, int nb)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str)
			{
				transform.GetChild(i).GetComponent<KeyScript>().setDoubleLetter(nb);
				return;
			}
		}
	}
	
	public void found(string str)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str)
			{
				transform.GetChild(i).GetComponent<KeyScript>().setPlaced();
				return;
			}
		}
	}
	
	/// <summary>
	/// Keys already found are skipped, so the search moves on to a later key with the same letter
	/// if there is one; remove does the same.
	/// </summary>
	public void almostFound(string str)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str && !transform.GetChild(i).GetComponent<KeyScript>().found)
			{
				transform.GetChild(i).GetComponent<KeyScript>().setAlmost();
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns false when no key carries the letter, so an unknown letter reads as not removed.
	/// </summary>
	public bool isRemoved(string str)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str)
			{
				return transform.GetChild(i).GetComponent<KeyScript>().removed;
			}
		}
		return false;
	}
	
	public void remove(string str)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == str && !transform.GetChild(i).GetComponent<KeyScript>().found)
			{
				transform.GetChild(i).GetComponent<KeyScript>().setRemoved();
				break;
			}
		}
	}
	
	/// <summary>
	/// Rotates each label by 180 degrees about z, so a second call brings the labels back upright.
	/// </summary>
	public void reverse()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).GetComponent<KeyScript>().letterLabel.transform.Rotate(new Vector3(0, 0, 1), 180);
		}
	}
	
	/// <summary>
	/// A letter counts as in the word if word.Contains matches or Values.numberOfCharInString
	/// returns more than 0. Letters in the word are shown as placed and the rest in memory state.
	/// Every letter key is marked removed, while the back key and "#" keys are skipped.
	/// </summary>
	public void StartMemory(string word)
	{
		allFound = new List<int>();
		allAlmost = new List<int>();
		onMemory = true;
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().isBack || transform.GetChild(i).GetComponent<KeyScript>().getLetter() == "#")
				continue;
			if(word.Contains(transform.GetChild(i).GetComponent<KeyScript>().getLetter()) || Values.numberOfCharInString(transform.GetChild(i).GetComponent<KeyScript>().getLetter(), word) > 0)
			{
				if(transform.GetChild(i).GetComponent<KeyScript>().found)
					allFound.Add(i);
				if(transform.GetChild(i).GetComponent<KeyScript>().almost)
					allAlmost.Add(i);
				transform.GetChild(i).GetComponent<KeyScript>().setPlaced();
			}
			else
				transform.GetChild(i).GetComponent<KeyScript>().setMemory();
			transform.GetChild(i).GetComponent<KeyScript>().removed = true;
		}
		StartCoroutine ("stopMemory");
	}
	
	/// <summary>
	/// Gives every letter key its normal letter again and clears removed, whatever it held before
	/// memory mode. found and almost come back only for the indices recorded in StartMemory.
	/// </summary>
	IEnumerator stopMemory()
	{
		yield return new WaitForSeconds(2.5f);
		onMemory = false;
		System.Random r = new System.Random ();
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().isBack || transform.GetChild(i).GetComponent<KeyScript>().getLetter() == "#")
				continue;
			transform.GetChild(i).GetComponent<KeyScript>().setKeyboardLetter(transform.GetChild(i).GetComponent<KeyScript>().getLetter(), r);
			transform.GetChild(i).GetComponent<KeyScript>().removed = false;
			if(allFound.Contains(i))
				transform.GetChild(i).GetComponent<KeyScript>().setPlaced();
			else
				transform.GetChild(i).GetComponent<KeyScript>().found = false;
			if(allAlmost.Contains(i))
				transform.GetChild(i).GetComponent<KeyScript>().setAlmost();
			else
				transform.GetChild(i).GetComponent<KeyScript>().almost = false;
		}
	}
	
	/// <summary>
	/// Clears isOnKeyboard on every letter key and leaves the back key and "#" keys as they are.
	/// </summary>
	public void blockAll()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().isBack || transform.GetChild(i).GetComponent<KeyScript>().getLetter() == "#")
				continue;
			transform.GetChild(i).GetComponent<KeyScript>().isOnKeyboard = false;
		}
	}
	
	/// <summary>
	/// Returns the first matching key's local position inside the grid, or the zero vector when no
	/// key matches.
	/// </summary>
	public Vector3 getLetterPosition(string _letter)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).GetComponent<KeyScript>().getLetter() == _letter)
			{
				return transform.GetChild(i).transform.localPosition;
			}
		}
		return new Vector3(0, 0, 0);
	}
}
