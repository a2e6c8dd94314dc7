/*
 * DateTime indexer over one int, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArrayDateTime
{
    DateTime this[int index] { get; set; }

	event Action<int,DateTime> onchange;

	void addOnChange( Action a);
}
