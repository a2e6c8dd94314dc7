/*
 * Places twelve help entries vertically on Start, according to the current language. For "fr" the
 * y values come from frY and for "en" from enY. Both arrays follow the order life, multi, bonus1
 * to bonus5, malus1 to malus5. Any other language leaves the positions as they are in the scene.
 * Each entry's local x and z are set to 0, and the int values become float y positions.
 */
using UnityEngine;

public class HelpPositioner : MonoBehaviour
{
	private void Start()
	{
		if (TextManager_NotCollection.GetLang() == "fr")
		{
			// x and z are overwritten with 0 rather than kept, so every entry lines up on its
			// parent's x = 0.
			this.life.transform.localPosition = new Vector3(0f, this.frY[0], 0f);
			this.multi.transform.localPosition = new Vector3(0f, this.frY[1], 0f);
			this.bonus1.transform.localPosition = new Vector3(0f, this.frY[2], 0f);
			this.bonus2.transform.localPosition = new Vector3(0f, this.frY[3], 0f);
			this.bonus3.transform.localPosition = new Vector3(0f, this.frY[4], 0f);
			this.bonus4.transform.localPosition = new Vector3(0f, this.frY[5], 0f);
			this.bonus5.transform.localPosition = new Vector3(0f, this.frY[6], 0f);
			this.malus1.transform.localPosition = new Vector3(0f, this.frY[7], 0f);
			this.malus2.transform.localPosition = new Vector3(0f, this.frY[8], 0f);
			this.malus3.transform.localPosition = new Vector3(0f, this.frY[9], 0f);
			this.malus4.transform.localPosition = new Vector3(0f, this.frY[10], 0f);
			this.malus5.transform.localPosition = new Vector3(0f, this.frY[11], 0f);
		}
		else if (TextManager_NotCollection.GetLang() == "en")
		{
			this.life.transform.localPosition = new Vector3(0f, this.enY[0], 0f);
			this.multi.transform.localPosition = new Vector3(0f, this.enY[1], 0f);
			this.bonus1.transform.localPosition = new Vector3(0f, this.enY[2], 0f);
			this.bonus2.transform.localPosition = new Vector3(0f, this.enY[3], 0f);
			this.bonus3.transform.localPosition = new Vector3(0f, this.enY[4], 0f);
			this.bonus4.transform.localPosition = new Vector3(0f, this.enY[5], 0f);
			this.bonus5.transform.localPosition = new Vector3(0f, this.enY[6], 0f);
			this.malus1.transform.localPosition = new Vector3(0f, this.enY[7], 0f);
			this.malus2.transform.localPosition = new Vector3(0f, this.enY[8], 0f);
			this.malus3.transform.localPosition = new Vector3(0f, this.enY[9], 0f);
			this.malus4.transform.localPosition = new Vector3(0f, this.enY[10], 0f);
			this.malus5.transform.localPosition = new Vector3(0f, this.enY[11], 0f);
		}
	}

	public GameObject life;

	public GameObject multi;

	public GameObject bonus1;

	public GameObject bonus2;

	public GameObject bonus3;

	public GameObject bonus4;

	public GameObject bonus5;

	public GameObject malus1;

	public GameObject malus2;

	public GameObject malus3;

	public GameObject malus4;

	public GameObject malus5;

	/// <summary>
	/// Index 0 is life, 1 is multi, 2 to 6 are bonus1 to bonus5 and 7 to 11 are malus1 to malus5;
	/// fewer than 12 entries throws when the language is fr.
	/// </summary>
	public int[] frY;

	/// <summary>
	/// Uses the same order and size rule as frY, applied when the language is en.
	/// </summary>
	public int[] enY;
}
