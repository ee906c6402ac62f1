using System;
using System.Collections.Generic;

public static class CollectionExtensions
{
    /// <summary>
    /// Runs the action on each element.
    /// </summary>
    public static void Modify<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
        {
            action(item);
        }
    }
}
