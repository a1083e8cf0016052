/*
 * WriteBuffer appends bytes to a pooled resizable array and is the target MessagePackPacker writes
 * into through ref parameters. Numbers are copied from their own memory, so they land in the
 * machine's native byte order. GetMemory exposes what was written, and Dispose passes through to
 * the array.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using GeneratedCommon.Collections;
using GeneratedCommon.Text;

namespace GeneratedCommon.Perf.Serialization
{
    public struct WriteBuffer : IDisposable
    {
        private PooledResizableArray _buffer;

        public WriteBuffer(int capacity) => _buffer = new PooledResizableArray(capacity);

        public PoolMemory GetMemory() => _buffer.GetMemory();

        public void Write(byte[] bytes) => _buffer.AddAll(bytes);

        public unsafe void Write(byte* p, int length) => _buffer.AddAll(p, length);
        
        public void Write(byte value) => _buffer.Add(value);
        public unsafe void Write(ushort value) => _buffer.AddAll((byte*)&value, 2);
        public unsafe void Write(short value) => _buffer.AddAll((byte*)&value, 2);
        public unsafe void Write(uint value) => _buffer.AddAll((byte*)&value, 4);
        public unsafe void Write(int value) => _buffer.AddAll((byte*)&value, 4);
        public unsafe void Write(ulong value) => _buffer.AddAll((byte*)&value, 8);
        public unsafe void Write(long value) => _buffer.AddAll((byte*)&value, 8);
        public unsafe void Write(float value) => _buffer.AddAll((byte*)&value, 4);

        public unsafe void Write(double value) => _buffer.AddAll((byte*)&value, 8);

        public void Write(Utf8String s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                byte b = s[i];
                Write(b);
            }
        }

        public unsafe void Write(string s)
        {
            fixed (char* p = s)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    ushort c = p[i];
                    // Each UTF-16 code unit becomes two bytes, so a string of n chars adds 2n
                    // bytes with no length prefix; the packer writes its own header before calling
                    // this.
                    Write(c);
                }
            }
        }

        public void Dispose() => _buffer.Dispose();
    }
}
