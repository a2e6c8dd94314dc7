/*
 * On Start, replaces an attached UILabel's text with its translation, using the current text as
 * key, then uppercases the result when upperCase is set; translateMe false skips both.
 */
using UnityEngine;

public class UILabelTranslation_NotCollection : MonoBehaviour {

	public bool upperCase=false;
	public bool translateMe=true;
	
	void Start () {
		if (GetComponent<UILabel>() != null && this.translateMe) {
			UILabel label = GetComponent<UILabel>();
			if (label != null) {
				string text =  label.text;
				label.text = TextManager_NotCollection.GetText (text);
			}
			if (upperCase && label != null){
				label.text = label.text.ToUpper();
			}
		}
		
	}

}
