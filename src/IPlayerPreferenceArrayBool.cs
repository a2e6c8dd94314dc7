/*
 * Bool indexer over one int, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArrayBool
{
    bool this[int index] { get; set; }

	event Action<int,bool> onchange;

	void addOnChange( Action a);
}
