/*
 * Contract for adding and removing an IObserver as a listener.
 */
using System;

public interface IObservable
{
    void Register(IObserver observer);
    void Unregister(IObserver observer);
}
