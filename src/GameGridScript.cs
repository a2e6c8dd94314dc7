/*
 * Builds and refreshes the letter grid for one word. loadFromWord picks a cell size from the
 * word's length. If the column count already matches, it only hides the existing keys; otherwise
 * it rebuilds nbLines rows of hidden KeyScript keys, one column per letter, and shifts the grid
 * left so it is centred.
 */
using UnityEngine;

public class GameGridScript : MonoBehaviour
{
    public GameObject LetterPrefab;
    /// <summary>
    /// Number of rows created on a rebuild; each row holds one key per letter of the word.
    /// </summary>
    int nbLines=6;

    public void loadFromWord(string word)
    {
    
	// Longer words get smaller cells: under 9 letters use 60-unit cells with keys scaled to 55, 9
	// letters use 53 and 48, and 10 letters use 48 and 43; longer words keep both values at 1.
	int effect = 1;
	int delta = 1;
	if(word.Length<9)
	{
		effect = 55;
		delta = 60;
	}
	else if(word.Length==9)
	{
		effect = 48;
		delta = 53;
	}
	else if(word.Length==10)
	{
		effect = 43;
		delta = 48;
	}
	
	GetComponent<UIGrid>().cellWidth = delta;
	GetComponent<UIGrid>().cellHeight = delta;
        int totalWidth = word.Length * delta;
        // totalWidth / 2 is integer division, done before negating. For 9 letters: 9*53=477,
        // 477/2=238, so newLeft is -238+2.5 = -235.5.
        float newLeft = (totalWidth / 2) * -1;
        newLeft = newLeft + 2.5f;


        if (GetComponent<UIGrid>().transform.childCount > 0 && GetComponent<UIGrid>().maxPerLine == word.Length)//S il y a deja les objets instancies et qu il ne faut pas changer le nb per line , reutilise les objets
        {
            for (int i = 0; i < GetComponent<UIGrid>().transform.childCount; i++)
            {
                // Reused keys keep their position and scale; only their content is hidden and
                // definition presses are turned off.
                GetComponent<UIGrid>().transform.GetChild(i).GetComponent<KeyScript>().setInvisible();
		GetComponent<UIGrid>().transform.GetChild(i).GetComponent<KeyScript>().canDefine = false;
            }
        }
        else
        {
            // Children are removed one at a time from index 0 until none remain, before the grid
            // is moved and refilled.
            while (GetComponent<UIGrid>().transform.childCount > 0)
            {
                NGUITools.Destroy(transform.GetChild(0).gameObject);
            }
            transform.localPosition = new Vector3(newLeft, transform.localPosition.y, transform.localPosition.z);
            GetComponent<UIGrid>().maxPerLine = word.Length;

            for (int i = 0; i < nbLines; i++)
            {
                for (int j = 0; j < GetComponent<UIGrid>().maxPerLine; j++)
                {
                    GameObject go = NGUITools.AddChild(this.gameObject, LetterPrefab);
                    go.transform.localScale = new Vector3(effect, effect, 1);
                    go.GetComponent<KeyScript>().setInvisible();
                }
            }

            // Makes UIGrid lay out the new children using the cell size set above.
            GetComponent<UIGrid>().repositionNow = true;
        }
    }
}
