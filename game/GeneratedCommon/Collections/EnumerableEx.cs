/*
 * Extension methods that walk a sequence once. Three of them pair each item with the one before it
 * and differ only in how the ends are handled. The rest run two to four selectors over each item
 * into parallel arrays.
 */
namespace GeneratedCommon.Collections;

using GeneratedCommon;
using System;
using System.Collections.Generic;
using System.Linq;

public static class EnumerableEx
{
    /// <summary>
    /// Yields only real neighbours: 1,2,3 gives (1,2),(2,3), and a sequence with fewer than two
    /// items yields nothing.
    /// </summary>
    public static IEnumerable<(T prev, T current)> Adjacent2<T>(this IEnumerable<T> source)
    {
        using var e = source.GetEnumerator();
        if (!e.MoveNext()) yield break;
        var prev = e.Current;

        while (e.MoveNext())
        {
            var current = e.Current;
            yield return (prev, current);
            prev = current;
        }
    }

    /// <summary>
    /// Pairs the first item with default: 1,2,3 gives (default,1),(1,2),(2,3), and an empty
    /// sequence yields nothing.
    /// </summary>
    public static IEnumerable<(T prev, T current)> Adjacent2First<T>(this IEnumerable<T> source)
    {
        var prev = default(T);
        foreach (var x in source)
        {
            yield return (prev, x);
            prev = x;
        }
    }

    /// <summary>
    /// Pairs the last item with default: 1,2,3 gives (1,2),(2,3),(3,default), a single item x gives
    /// (x,default), and an empty sequence yields nothing.
    /// </summary>
    public static IEnumerable<(T prev, T current)> Adjacent2Last<T>(this IEnumerable<T> source)
    {
        using var e = source.GetEnumerator();
        if (!e.MoveNext()) yield break;
        var prev = e.Current;

        while (e.MoveNext())
        {
            var current = e.Current!;
            yield return (prev, current);
            prev = current;
        }

        yield return (prev, default!);
    }

    public static (T1[] v1, T2[] v2) SelectToArray<T, T1, T2>(
        this IEnumerable<T> source,
        Func<T, T1> selector1,
        Func<T, T2> selector2)
    {
        // An IList is indexed directly; any other source is buffered into an array so it is
        // enumerated only once. Element i of every result array comes from item i, with the
        // selectors called in parameter order.
        var list = source as IList<T> ?? source.ToArray();
        var length = list.Count;
        var ad1 = new T1[length];
        var ad2 = new T2[length];
        for (var i = 0; i < length; i++)
        {
            var val = list[i];
            ad1[i] = selector1(val);
            ad2[i] = selector2(val);
        }
        return (ad1, ad2);
    }

    public static (T1[] v1, T2[] v2, T3[] v3) SelectToArray<T, T1, T2, T3>(
        this IEnumerable<T> source,
        Func<T, T1> selector1,
        Func<T, T2> selector2,
        Func<T, T3> selector3)
    {
        var list = source as IList<T> ?? source.ToArray();
        var length = list.Count;
        var ad1 = new T1[length];
        var ad2 = new T2[length];
        var ad3 = new T3[length];
        for (var i = 0; i < length; i++)
        {
            var val = list[i];
            ad1[i] = selector1(val);
            ad2[i] = selector2(val);
            ad3[i] = selector3(val);
        }
        return (ad1, ad2, ad3);
    }

    public static (T1[] v1, T2[] v2, T3[] v3, T4[] v4) SelectToArray<T, T1, T2, T3, T4>(
        this IEnumerable<T> source,
        Func<T, T1> selector1,
        Func<T, T2> selector2,
        Func<T, T3> selector3,
        Func<T, T4> selector4)
    {
        var list = source as IList<T> ?? source.ToArray();
        var length = list.Count;
        var ad1 = new T1[length];
        var ad2 = new T2[length];
        var ad3 = new T3[length];
        var ad4 = new T4[length];
        for (var i = 0; i < length; i++)
        {
            var val = list[i];
            ad1[i] = selector1(val);
            ad2[i] = selector2(val);
            ad3[i] = selector3(val);
            ad4[i] = selector4(val);
        }
        return (ad1, ad2, ad3, ad4);
    }
}
