/*
 * Moves the object to PositionAndroid when it starts, whatever the platform.
 */
using UnityEngine;

public class RepositionMe : MonoBehaviour {

	public Vector3 PositionAndroid ;
	public Vector3 PositionIOS ;
	public Vector3 PositionWP8 ;

	void Start () 
	{
		gameObject.transform.localPosition = PositionAndroid ;
	}
}
