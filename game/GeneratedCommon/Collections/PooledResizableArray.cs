namespace GeneratedCommon.Collections;

using System;
using System.Buffers;

/// <summary>
/// ArrayPoolから借りた配列に書き込む伸長バイト配列です。GetMemoryで配列の持ち主はPoolMemoryに移ります。
/// </summary>
public unsafe struct PooledResizableArray : IDisposable
{
    private byte[] _array;
    private int _count;

    public PooledResizableArray(int capacity)
    {
        this._array = ArrayPool<byte>.Shared.Rent(capacity);
        this._count = 0;
    }

    /// <summary>
    /// 書き込んだバイトを配列ごと渡し、自身は空に戻ります。返したPoolMemoryのDisposeで配列はプールへ戻ります。
    /// </summary>
    public PoolMemory GetMemory()
    {
        var memory = new PoolMemory(this._array ?? Array.Empty<byte>(), this._count);
        this._array = null;
        this._count = 0;
        return memory;
    }

    public void Add(byte value)
    {
        this.Reserve(1);
        this._array[this._count++] = value;
    }

    public void AddAll(byte[] bytes)
    {
        this.Reserve(bytes.Length);
        bytes.AsSpan().CopyTo(this._array.AsSpan(this._count));
        this._count += bytes.Length;
    }

    public void AddAll(byte* p, int length)
    {
        this.Reserve(length);
        new ReadOnlySpan<byte>(p, length).CopyTo(this._array.AsSpan(this._count));
        this._count += length;
    }

    private void Reserve(int length)
    {
        var capacity = this._array?.Length ?? 0;
        if (this._count + length <= capacity) return;
        var next = ArrayPool<byte>.Shared.Rent(Math.Max(capacity * 2, this._count + length));
        if (this._array != null)
        {
            this._array.AsSpan(0, this._count).CopyTo(next);
            ArrayPool<byte>.Shared.Return(this._array);
        }
        this._array = next;
    }

    public void Dispose()
    {
        if (this._array != null) ArrayPool<byte>.Shared.Return(this._array);
        this._array = null;
        this._count = 0;
    }
}

/// <summary>
/// プールから借りた配列の先頭部分です。Disposeで配列をプールへ返します。
/// </summary>
public sealed class PoolMemory : IDisposable
{
    private byte[] _array;
    private readonly int _length;

    internal PoolMemory(byte[] array, int length)
    {
        this._array = array;
        this._length = length;
    }

    public Memory<byte> Memory => new Memory<byte>(this._array, 0, this._length);

    public void Dispose()
    {
        if (this._array != null && this._array.Length > 0) ArrayPool<byte>.Shared.Return(this._array);
        this._array = null;
    }
}
