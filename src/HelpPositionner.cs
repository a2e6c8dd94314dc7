/*
 * Moves the entries of a help layout for French: when TextManager_NotCollection reports the
 * language "fr", each of the twelve assigned objects is given a fixed local position in one
 * column. Other languages keep whatever positions the objects already have.
 */
using UnityEngine;

public class HelpPositionner : MonoBehaviour
{
	/// <summary>
	/// All twelve must be assigned before Start runs; each is moved through
	/// transform.localPosition, so its position is relative to its parent.
	/// </summary>
	public GameObject life, multi, bonus1, bonus2, bonus3, bonus4, bonus5, malus1, malus2, malus3, malus4, malus5;

	// Use this for initialization
	private void Start ()
	{
		// Only the exact lowercase string "fr" matches; the y values fall from 245 down to -885,
		// with x and z kept at zero.
		if (TextManager_NotCollection.GetLang () == "fr") {
			life.transform.localPosition = new Vector3 (0f, 245f, 0f);
			multi.transform.localPosition = new Vector3 (0f, 85f, 0f);
			bonus1.transform.localPosition = new Vector3 (0f, -50f, 0f);
			bonus2.transform.localPosition = new Vector3 (0f, -155f, 0f);
			bonus3.transform.localPosition = new Vector3 (0f, -230f, 0f);
			bonus4.transform.localPosition = new Vector3 (0f, -325f, 0f);
			bonus5.transform.localPosition = new Vector3 (0f, -430f, 0f);
			malus1.transform.localPosition = new Vector3 (0f, -540f, 0f);
			malus2.transform.localPosition = new Vector3 (0f, -620f, 0f);
			malus3.transform.localPosition = new Vector3 (0f, -725f, 0f);
			malus4.transform.localPosition = new Vector3 (0f, -805f, 0f);
			malus5.transform.localPosition = new Vector3 (0f, -885f, 0f);
						
		}
	}
	
	/// <summary>
	/// Applies the same French layout as Start whenever it is invoked.
	/// </summary>
	void awake ()
	{
		if (TextManager_NotCollection.GetLang () == "fr") {
			life.transform.localPosition = new Vector3 (0f, 245f, 0f);
			multi.transform.localPosition = new Vector3 (0f, 85f, 0f);
			bonus1.transform.localPosition = new Vector3 (0f, -50f, 0f);
			bonus2.transform.localPosition = new Vector3 (0f, -155f, 0f);
			bonus3.transform.localPosition = new Vector3 (0f, -230f, 0f);
			bonus4.transform.localPosition = new Vector3 (0f, -325f, 0f);
			bonus5.transform.localPosition = new Vector3 (0f, -430f, 0f);
			malus1.transform.localPosition = new Vector3 (0f, -540f, 0f);
			malus2.transform.localPosition = new Vector3 (0f, -620f, 0f);
			malus3.transform.localPosition = new Vector3 (0f, -725f, 0f);
			malus4.transform.localPosition = new Vector3 (0f, -805f, 0f);
			malus5.transform.localPosition = new Vector3 (0f, -885f, 0f);
			
		}
	}
}
