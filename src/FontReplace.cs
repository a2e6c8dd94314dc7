/*
 * Serializable record pairing the lng string with a list of UIFonts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FontReplace
{
	public string lng;

	public List<UIFont> listFont;
}
