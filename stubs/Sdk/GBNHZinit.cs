// Stand-in for the ad network's start-up. There is no ad network here: a listener is told at once that the load has finished, with false.
using System;
using System.Collections.Generic;

public static class GBNHZinit
{
    public static readonly List<Action<bool>> Listeners = new List<Action<bool>>();

    public static void AddOnLoadListener(Action<bool> listener)
    {
        Listeners.Add(listener);
        listener(false);
    }

    public static void RemoveOnLoadListener(Action<bool> listener) { Listeners.Remove(listener); }
}
