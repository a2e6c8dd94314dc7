/*
 * On Awake, sets each reference font's replacement from the first FontReplace whose lng matches
 * the current language. The last entry is used when no earlier one matches. listFont entries pair
 * with listFontRef by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerFont : MonoBehaviour {
	public List<UIFont> listFontRef;
	public List<FontReplace> listFontReplacement;


	// Use this for initialization
	void Awake () {
		for (int i=0; i<listFontReplacement.Count;i++){
			if (i == listFontReplacement.Count-1){
				for (int j=0;j<listFontRef.Count;j++){
					listFontRef[j].replacement=listFontReplacement[i].listFont[j];
				}
				break;
			}
			else if(listFontReplacement[i].lng==TextManager_NotCollection.GetLang()){
				for (int j=0;j<listFontRef.Count;j++){
					listFontRef[j].replacement=listFontReplacement[i].listFont[j];
				}
				break;
			}
		}
	}
}
