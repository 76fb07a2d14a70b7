/*
 * Adds a ForEach extension that calls the action on each list element in order.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    public static void ForEach<T>(this List<T> list, Action<T> a)
    {
        foreach (var t in list)
        {
            a(t);
        }
    }
}
