/*
 * Int indexer over one int, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArrayInt
{
    int this[int index] { get; set; }

	event Action<int,int> onchange;

	void addOnChange( Action a);
}
