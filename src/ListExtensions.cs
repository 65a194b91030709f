using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// New list holding the same elements, in the same order.
    /// </summary>
    public static List<T> Clone<T>(this List<T> list)
    {
        return new List<T>(list);
    }
}
