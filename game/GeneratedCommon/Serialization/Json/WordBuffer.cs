/*
 * Collects chars one at a time into an array that is created with room for 5 on the first append
 * and doubled whenever it is full. Reset keeps the array, and ToString returns an empty string
 * before any append.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Reflection;
using GeneratedCommon.Text.DoubleConversion;

namespace GeneratedCommon.Serialization.Json {
    /// <summary>
    /// Because this is a struct, a copy shares the array but keeps its own length, so appending
    /// through a copy does not change the original's length.
    /// </summary>
    internal struct WordBuffer
    {
        private char[] _buffer;
        private int _length;

        public void Append(char c)
        {
            if (_buffer == null)
            {
                _buffer = new char[5];
            }
            else if (_buffer.Length == _length)
            {
                char[] b = _buffer;
                _buffer = new char[_buffer.Length * 2];
                b.Copy(_buffer);
            }

            _buffer[_length] = c;
            _length++;
        }

        public void Reset() => _length = 0;

        public override string ToString() => _buffer == null ? "" : new string(_buffer, 0, _length);
    }
}
