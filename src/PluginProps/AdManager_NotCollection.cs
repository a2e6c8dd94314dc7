/*
 * Enumerations for ad sizes and screen placement; each AdPos value is a single bit, so placements
 * combine with bitwise OR, and every AdUserPos value equals one such combination.
 */
using UnityEngine;

namespace PluginProps{
	public enum AdType
	{
		BANNER = 1,
		SQUARE = 2,
		LEADERBOARD = 3,
		LARGEBANNER = 4,
		SMARTBANNER=5
	}
	
	public enum AdPos
	{
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64
	}
	
	public enum AdUserType{
		BANNER = 1,
		SQUARE = 2
	}
	
	/// <summary>
	/// Worked example: TOP|LEFT is 2|1, which gives 3, and BOTTOM|RIGHT is 8|4, which gives 12.
	/// </summary>
	public enum AdUserPos{
		TOPLEFT = 3,  //AdPos.TOP|AdPos.LEFT
		TOP = 34,     //AdPos.TOP|AdPos.CENTER_HORIZONTAL
		TOPRIGHT = 6, //AdPos.TOP|AdPos.RIGHT
		LEFT = 17,    //AdPos.LEFT|AdPos.CENTER_VERTICAL
		CENTER = 48,  //AdPos.CENTER_VERTICAL|AdPos.CENTER_HORIZONTAL
		RIGHT = 20,   //AdPos.CENTER_VERTICAL|AdPos.RIGHT
		BOTTOMLEFT = 9,   //AdPos.BOTTOM|AdPos.LEFT
		BOTTOM = 40,      //AdPos.BOTTOM|AdPos.CENTER_HORIZONTAL
		BOTTOMRIGHT = 12  //AdPos.BOTTOM|AdPos.RIGHT
	}
}
