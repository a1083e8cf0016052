namespace GeneratedCommon.Collections;

using System;

public static class ArrayCopyExtensions
{
    /// <summary>
    /// srcの全要素をdestの先頭へコピーします。destはsrc以上の長さが必要です。
    /// </summary>
    public static void Copy<T>(this T[] src, T[] dest) => Array.Copy(src, dest, src.Length);
}
