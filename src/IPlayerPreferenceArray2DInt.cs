/*
 * Int indexer over two ints, with an onchange event and an addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArray2DInt
{
    int this[int index1, int index2] { get; set; }

	event Action<int,int,int> onchange;

	void addOnChange( Action a);
}
