/*
 * Destroys its own game object at Start, because killMe is always set to true.
 */
using UnityEngine;

public class KillMeIfNotIos : MonoBehaviour {
	void Start () {
		bool killMe=false;
			killMe=true;

		if (killMe) {
			DestroyImmediate(this.gameObject);
		}
	}
	void awake () {
		bool killMe=false;
			killMe=true;
		
		if (killMe) {
			DestroyImmediate(this.gameObject);
		}
	}
}
