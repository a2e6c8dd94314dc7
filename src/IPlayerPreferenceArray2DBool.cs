/*
 * Bool indexer over two ints, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArray2DBool
{
    bool this[int index1,int index2] {get; set;}

	event Action<int,int,bool> onchange;

	void addOnChange( Action a);
}
