/*
 * Sets the attached camera's width-to-height aspect to 0.6 on Start.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Camera>().aspect = 0.6f;
	}

	public UITexture backgroundTexture;
}
