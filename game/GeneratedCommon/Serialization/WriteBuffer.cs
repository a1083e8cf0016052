using GeneratedCommon.Collections;
using System;
using System.Text;

namespace GeneratedCommon.Serialization
{
    /// <summary>
    /// This is a mutable struct wrapping a growable array, so copies of it share the array. Pass it
    /// by ref to keep writes visible.
    /// </summary>
    public unsafe struct WriteBuffer
    {
        ResizableArray _buffer;

        public WriteBuffer(int capacity) => _buffer = new ResizableArray(capacity);

        public ArraySegment<byte> Full => _buffer.Full;

        public void Write(byte[] bytes) => _buffer.AddAll(bytes);

        public void Write(byte* p, int length) => _buffer.AddAll(p, length);

        public void Write(byte[] bytes, int offset, int length) => _buffer.AddAll(bytes, offset, length);

        public void Write(ArraySegment<byte> bytes) => _buffer.AddAll(bytes);

        public void Write(byte value) => _buffer.Add(value);

        /// <summary>
        /// Numbers are written as their raw in-memory bytes, so the byte order is the machine's
        /// native order.
        /// </summary>
        public void Write(ushort value) => _buffer.AddAll((byte*)&value, 2);

        public void Write(short value) => _buffer.AddAll((byte*)&value, 2);

        public void Write(uint value) => _buffer.AddAll((byte*)&value, 4);

        public void Write(int value) => _buffer.AddAll((byte*)&value, 4);

        public void Write(ulong value) => _buffer.AddAll((byte*)&value, 8);

        public void Write(long value) => _buffer.AddAll((byte*)&value, 8);

        public void Write(float value) => _buffer.AddAll((byte*)&value, 4);

        public void Write(double value) => _buffer.AddAll((byte*)&value, 8);

        public void Write(string s, Encoding enc)
        {
            // 255 bytes hold 85 chars even at 3 UTF-8 bytes each, for example 85 × 3 = 255. A
            // surrogate pair takes 4 bytes for 2 chars, which still fits.
            byte* b = stackalloc byte[255]; // 255 / 3 = 85 without using surrogate pairs
            int charsRemaining = s.Length;                
            fixed (char* c = s)
            {
                char* charData = c;
                while (charsRemaining > 0)
                {
                    int charsToConvert = Math.Min(charsRemaining, 85);  // Process 85 chars at a time
                    // A high surrogate at the end of a chunk is left for the next chunk, so a pair
                    // is never split across two encoder calls; one that ends the string goes out.
                    if (charsToConvert < charsRemaining && char.IsHighSurrogate(charData[charsToConvert - 1]))  // check for high surrogate
                        charsToConvert--; // Process one less char    

                    // Each chunk is encoded without a length prefix, so a reader needs to learn
                    // the string's boundary some other way.
                    var byteCount = enc.GetBytes(charData, charsToConvert, b, 255);
                    Write(b, byteCount);

                    charsRemaining -= charsToConvert;
                    charData += charsToConvert;
                }
            }
        }
    }
}
