namespace GeneratedCommon.Collections;

using System;

/// <summary>
/// 伸長するバイト配列です。構造体なので、コピーは配列を共有しますが長さは共有しません。
/// </summary>
public unsafe struct ResizableArray
{
    private byte[] _array;
    private int _count;

    public ResizableArray(int capacity)
    {
        this._array = new byte[capacity];
        this._count = 0;
    }

    /// <summary>
    /// 書き込んだ部分だけを指します。配列はコピーしません。
    /// </summary>
    public ArraySegment<byte> Full => new ArraySegment<byte>(this._array ?? Array.Empty<byte>(), 0, this._count);

    public void Add(byte value)
    {
        this.Reserve(1);
        this._array[this._count++] = value;
    }

    public void AddAll(byte[] bytes) => this.AddAll(bytes, 0, bytes.Length);

    public void AddAll(ArraySegment<byte> bytes) => this.AddAll(bytes.Array, bytes.Offset, bytes.Count);

    public void AddAll(byte[] bytes, int offset, int length)
    {
        this.Reserve(length);
        Buffer.BlockCopy(bytes, offset, this._array, this._count, length);
        this._count += length;
    }

    public void AddAll(byte* p, int length)
    {
        this.Reserve(length);
        new ReadOnlySpan<byte>(p, length).CopyTo(this._array.AsSpan(this._count));
        this._count += length;
    }

    /// <summary>
    /// 容量が足りなければ倍々に広げます。
    /// </summary>
    private void Reserve(int length)
    {
        var capacity = this._array?.Length ?? 0;
        if (this._count + length <= capacity) return;
        var size = Math.Max(capacity * 2, Math.Max(this._count + length, 16));
        Array.Resize(ref this._array, size);
    }
}
