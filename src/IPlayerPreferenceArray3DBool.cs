/*
 * Bool indexer over three ints, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArray3DBool
{
    bool this[int index1,int index2, int index3] { get; set; }

	event Action<int,int,int,bool> onchange;

	void addOnChange( Action a);
}
