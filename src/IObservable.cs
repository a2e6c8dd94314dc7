/*
 * Exposes a value through Get and lets Action<T> observers be added or removed.
 */
using System;

public interface IObservable<T>
{
    T Get();
    void addObserver( Action<T> act );
    void removeObserver( Action<T> act );
}
