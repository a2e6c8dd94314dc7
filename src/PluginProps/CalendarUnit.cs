/*
 * Calendar units as distinct single-bit values, so they can be OR-combined as flags.
 */
using UnityEngine;

namespace PluginProps{
	public enum CalendarUnit {
		Year = 4,
		Month = 8,
		Day = 16,
		Hour = 32,
		Minute = 64,
		Second = 128,
		Week = 256
	}
	
}
